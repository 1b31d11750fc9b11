/*
 * Records a clear and shows the ending. EndingStart, run as a coroutine, turns level 10 into
 * LAST_CHAOS and level 9 into LAST_GOD, sets their clear flags and saves. It then loads the image,
 * which OnGUI draws full screen from that frame on.
 */
using UnityEngine;
using System.Collections;

///エンディング
public class Ending : MonoBehaviour
{
	///エンディングの画像
	Texture2D texture;
	
	///クリアを記録してエンディングを表示する
	public IEnumerator EndingStart()
	{
		if(Data.level == 10)
		{
			Data.level = Data.LAST_CHAOS;
			Data.last_chaos = Data.YES;
			if(Data.god_enable == Data.YES && Data.god_hp == 0)
			{
				// The extra clear counts only when the goddess was enabled and brought to 0 hp.
				Data.last_alpaka = Data.YES;
			}
		}else if(Data.level == 9){
			Data.level = Data.LAST_GOD;
			Data.last_god = Data.YES;
		}
		Data.Save();
		
		texture = Textures.Load("ending");
		yield break;
	}
	
	void OnGUI()
	{
		if(texture != null)
		{
			GUI.DrawTexture(new Rect(0 , 0 , Screen.width , Screen.height) , texture);
		}
	}
}
