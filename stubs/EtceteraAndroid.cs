// Stand-in for the Android plug-in's web view: it prints the address it would open.
using System;

public static class EtceteraAndroid
{
	public static void showWebView(string url) { Console.WriteLine("web view: " + url); }
}
