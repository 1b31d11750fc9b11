/*
 * Draws its page texture over the whole screen like the status Book it extends, but without the
 * level label.
 */
using UnityEngine;

///アルバム画面（全クリ後）
public class Album : Book
{
	protected override void OnGUI()
	{
		GUI.DrawTexture(new Rect(0 , 0 , Screen.width , Screen.height) , texture);
	}
}
