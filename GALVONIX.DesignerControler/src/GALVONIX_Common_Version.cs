using System;

/// <summary>
/// Contains the system version number
/// </summary> 
internal class GALVONIX_Common_Version
{
	#region <Version Definition>

	/// <summary>
	/// 6.4
	/// </summary>
	public const string ProductVersion = "6.4";

	/// <summary>
	/// 6.4-492ad904b7512ca81bb19bf1b8b1069b863b0cf3
	/// </summary>
	public const string InformalVersion = "6.4-492ad904b7512ca81bb19bf1b8b1069b863b0cf3";

	/// <summary>
	/// 6.4.4.490
	/// </summary>
	public const string FileVersion = "6.4.4.490";

	/// <summary>
	/// 11.02.2021
	/// </summary>
	public const string VersionDate = "11.02.2021";

	/// <summary>
	/// 006.004.004.002
	/// </summary>
	public const string DBVersionNumber = "006.004.004.002";
	#endregion
}
