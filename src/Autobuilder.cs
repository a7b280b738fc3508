using UnityEngine;

/// <summary>
/// A Static Unity Build class, for use in the command line
/// </summary>
class Autobuilder {

	/// <summary>
	/// Static so it can be invoked by name from a command-line build.
	/// </summary>
	static void PerformBuild () 
	{
	}
}
