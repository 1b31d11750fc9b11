// Stand-in for the WebMediator web-view plugin that opens the post page: it prints the text instead.
using System;

public static class WebMediator
{
	public static void Install() {}
	public static void DoTweet(string text) { Console.WriteLine("tweet " + text); }
}
