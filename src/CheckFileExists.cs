/*
 * Wraps File.Exists as a static check that a path names an existing file.
 */
using UnityEngine;
using System.IO;

public class CheckFileExists {

	public static bool CheckFile(string path)
	{
		return File.Exists(path);
	}
}
