/// <summary>
/// Holds the build's product, file and database version strings as compile-time constants.
/// </summary>
internal class GALVONIX_Common_Version
{
 public const string ProductVersion		= "6.4";
 public const string InformalVersion	= "6.4-492ad904b7512ca81bb19bf1b8b1069b863b0cf3";
 public const string FileVersion		= "6.4.4.490";
 public const string VersionDate		= "11.02.2021";
 public const string DBVersionNumber	= "006.004.004.002";
}
