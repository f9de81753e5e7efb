using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("usage: example <box|simple|spring> <Tile@rotation,...> [quality=N] [action:seconds ...]");
		return 1;
	}
}
