using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as a person would: a fresh data folder, the scene, typed commands, and what
/// they print.
/// </summary>
public static class Harness
{
	public static string DataHome;

	// A new, empty data folder for the next boot.
	public static void Fresh()
	{
		DataHome = Path.Combine(Path.GetTempPath(), "auctioneer-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
	}

	// Starts the game (or an example) on the current data folder, as `dotnet run` does.
	public static string Boot(string example = null)
	{
		if (DataHome == null)
		{
			Fresh();
		}
		NewProcess();
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Program.Start(example);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// Each run of the player is a new process: the game's and the ad services' static state
	// starts empty again.
	static void NewProcess()
	{
		var types = typeof(Auctioneer).Assembly.GetTypes().Concat(typeof(Heyzap.HeyzapAds).Assembly.GetTypes()
			.Where(t => t.Namespace == "Heyzap" || t == typeof(Tapdaq)));
		foreach (FieldInfo f in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
		{
			if (!f.IsInitOnly && !f.IsLiteral)
			{
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}
	}

	public static string Run(params string[] commands)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
			{
				Program.Command(command);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static bool Active(string panel)
	{
		return GUIs.instance.Get(panel).activeInHierarchy;
	}

	// Waits for the bids of the round to show, then taps the highest.
	public static string TapHighestBid()
	{
		Run("wait 1.7");
		int best = Auctioneer.instance.bids.Select(b => b.GetComponent<BidButton>().val).Max();
		return Run("tap " + best);
	}
}
