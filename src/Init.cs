/*
 * Reads the process command-line arguments at startup. When -modded is present, it creates a
 * ModLoader object that is kept across scene loads and returns there. Otherwise it creates a
 * LaunchGuard object, which is not marked to survive scene loads.
 */
using UnityEngine;
using TeltarioStuff;
using TeltarioStuff.Utilities;
using System;

public class Init : MonoBehaviour
{
	void Awake()
	{
		string[] args = Environment.GetCommandLineArgs();

		bool hasLauncher = true;
		bool isModded = false;

		foreach (string s in args)
		{
			if (s == "-launcher") { hasLauncher = true; }
			if (s == "-modded") { isModded = true; }
		}

		if (!hasLauncher)
		{
			Debug.LogWarning("Missing -launcher argument. Exiting game...");
			Application.Quit();
			return;
		}

		if (isModded && hasLauncher) 
		{
			GameObject modLoader = new GameObject("ModLoader");
			modLoader.AddComponent<ModLoader>();
			DontDestroyOnLoad(modLoader);
			return;
		}

		GameObject launchGuard = new GameObject("LaunchGuard");					
		launchGuard.AddComponent<LaunchGuard>();

    }
}
