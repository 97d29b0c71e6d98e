// Stand-in for the Facebook SDK's FB class (global namespace), a sign-in service that can't be had
// here: it logs the local player in at once and prints what is posted or sent.
using System;

public static class FB
{
	public static void Init(Action onInitComplete)
	{
		onInitComplete();
	}

	public static void Login(string scope)
	{
		Console.WriteLine("Facebook: logged in the local player, " + scope);
	}

	public static void Feed(string text)
	{
		Console.WriteLine("Facebook: posted \"" + text + "\"");
	}

	public static void AppRequest(string message)
	{
		Console.WriteLine("Facebook: sent the request \"" + message + "\"");
	}
}
