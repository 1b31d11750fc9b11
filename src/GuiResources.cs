/*
 * GUI parts and their rectangles on a 640 by 960 screen, measured from the top-left. StartMain
 * builds the parts that always exist. The power, goddess, prompt and ending parts are null until
 * their Start methods run. A GuiImage draws a texture in its rectangle. A GuiGauge draws either a
 * bar scaled by value over max or, without a texture, a number, moving one unit toward its target
 * on each draw. A GuiDialog draws only while its timer lasts.
 */
using UnityEngine;

///画面の部品とその位置（640×960）
public static class GuiResources
{
	///エネルギー
	public static GuiImage energy_str;
	public static GuiGauge energy_gauge;
	public static GuiNumber energy_num;
	
	///ボタン
	public static GuiImage icon_status;
	public static GuiImage icon_album;
	public static GuiImage tweet;
	public static GuiImage icon_volume;
	public static GuiImage icon_retry;
	
	///ゲームの説明
	public static GuiDialog game_desc;
	
	///パワーと女神のゲージ
	public static GuiImage power_str;
	public static GuiGauge power_gauge;
	public static GuiImage god_str;
	public static GuiGauge god_gauge;
	
	///確認画面
	public static GuiImage last_query_back;
	public static GuiImage last_query_yes;
	public static GuiImage last_query_no;
	
	///MAX達成記念メッセージ
	public static GuiImage ending_desc;
	
	///メイン画面の部品を作る
	public static void StartMain()
	{
		energy_str = new GuiImage(new Rect(20 , 20 , 160 , 40));
		// Built with max 1; SetEnergyGauge supplies the real threshold.
		energy_gauge = new GuiGauge(new Rect(190 , 20 , 300 , 40) , Textures.Load("energy_gauge") , 0 , 1);
		energy_num = new GuiNumber(new Rect(500 , 20 , 120 , 40));
		icon_status = new GuiImage(new Rect(20 , 860 , 100 , 80));
		icon_album = new GuiImage(new Rect(140 , 860 , 100 , 80));
		tweet = new GuiImage(new Rect(260 , 860 , 100 , 80));
		icon_volume = new GuiImage(new Rect(380 , 860 , 100 , 80));
		// The retry button exists only from LAST_GOD (11) upward and is null before that, so users
		// must check it.
		icon_retry = Data.level >= Data.LAST_GOD ? new GuiImage(new Rect(520 , 860 , 100 , 80)) : null;
		game_desc = new GuiDialog(new Rect(70 , 200 , 500 , 560));
	}
	
	///エネルギーゲージの値と最大値を合わせる
	public static void SetEnergyGauge(int value , int max)
	{
		// The maximum is set before the value, and the jump is not animated, so a level change
		// shows the new scale at once.
		energy_gauge.max = max;
		energy_gauge.SetNextValue(value , false);
	}
	
	///パワーゲージ
	public static void StartPowerGauge(int value , int max)
	{
		power_str = new GuiImage(new Rect(20 , 80 , 160 , 40));
		power_gauge = new GuiGauge(new Rect(190 , 80 , 300 , 40) , Textures.Load("power_gauge") , value , max);
	}
	
	///女神ゲージ
	public static void StartGodGauge(int value , int max)
	{
		god_str = new GuiImage(new Rect(20 , 140 , 160 , 40));
		god_gauge = new GuiGauge(new Rect(190 , 140 , 300 , 40) , Textures.Load("god_gauge") , value , max);
	}
	
	///確認画面
	public static void StartLastQuery()
	{
		// Each call replaces the three rectangles with new ones at the same places.
		last_query_back = new GuiImage(new Rect(70 , 200 , 500 , 360));
		last_query_yes = new GuiImage(new Rect(120 , 440 , 180 , 80));
		last_query_no = new GuiImage(new Rect(340 , 440 , 180 , 80));
	}
	
	///MAX達成記念メッセージ
	public static void StartEnding()
	{
		ending_desc = new GuiImage(new Rect(70 , 200 , 500 , 360));
	}
}

///画像の部品
public class GuiImage
{
	public Rect rect;
	
	public GuiImage(Rect _rect)
	{
		rect = _rect;
	}
	
	///画像がなければ何も描かない
	public void Draw(Texture texture)
	{
		if(texture != null)
		{
			GUI.DrawTexture(rect , texture);
		}
	}
}

///ゲージの部品（アニメありなら1フレームに1ずつ近づく）
public class GuiGauge : GuiImage
{
	public float value;
	public float next;
	public float max;
	Texture texture;
	
	public GuiGauge(Rect _rect , Texture _texture , float _value , float _max) : base(_rect)
	{
		texture = _texture;
		value = next = _value;
		max = _max;
	}
	
	///次の値を決める（アニメなしならすぐ合わせる）
	public void SetNextValue(float v , bool anim)
	{
		next = v;
		if(!anim)
		{
			value = v;
		}
	}
	
	///値を進めて描く（hideなら描かない、画像がなければ数字で描く）
	public void Draw(bool hide)
	{
		// The value moves even while hidden, one unit per call: from 300 to 360 takes 60 draws.
		value = Mathf.MoveTowards(value , next , 1);
		if(hide)
		{
			return;
		}
		if(texture == null)
		{
			// Without a texture the value is shown truncated to an integer; GuiNumber relies on
			// this.
			GUI.Label(rect , ((int)value).ToString());
		}else{
			// Bar width is width × value ÷ max: a value of 225 with max 450 fills 150 of 300
			// pixels.
			GUI.DrawTexture(new Rect(rect.x , rect.y , rect.width * value / max , rect.height) , texture);
		}
	}
}

///数字の部品（画像のないゲージ）
public class GuiNumber : GuiGauge
{
	/// <summary>
	/// It has no texture, so max 1 never matters.
	/// </summary>
	public GuiNumber(Rect _rect) : base(_rect , null , 0 , 1)
	{
	}
	
	public void SetNumber(int n , bool anim)
	{
		SetNextValue(n , anim);
	}
}

///時間だけ表示するダイアログの部品
public class GuiDialog : GuiImage
{
	float time;
	
	public GuiDialog(Rect _rect) : base(_rect)
	{
	}
	
	public void ShowDialog(float seconds)
	{
		// For example, 12 seconds at a delta of 0.02 lasts 600 draws.
		time = seconds;
	}
	
	public void Draw(Texture texture , float delta)
	{
		if(time > 0)
		{
			// The time is spent only while drawing, so a dialog that is not drawn keeps its
			// remaining time.
			time -= delta;
			Draw(texture);
		}
	}
}
