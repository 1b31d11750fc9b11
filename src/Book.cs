/*
 * A full-screen page opened over the main screen. Open keeps the screen reference and loads a
 * texture named after the runtime class in lower case ("book", or "album" for Album). The first
 * press after that destroys the page and resumes the main screen with false.
 */
using UnityEngine;

///本（ステータス）画面
public class Book : MonoBehaviour
{
	///メイン画面の参照
	GameAbstruct game;
	
	///本の画像
	protected Texture2D texture;
	
	///メイン画面の上に開く
	public void Open(GameAbstruct _game)
	{
		game = _game;
		texture = Textures.Load(GetType().Name.ToLower());
	}
	
	///次にタッチされたら閉じてメイン画面に戻す
	protected void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Destroy(gameObject);
			game.Resume(false);
		}
	}
	
	protected virtual void OnGUI()
	{
		GUI.DrawTexture(new Rect(0 , 0 , Screen.width , Screen.height) , texture);
		GUI.Label(new Rect(120 , 400 , 400 , 80) , "Level " + Data.level + " / Energy " + Data.exp);
	}
}
