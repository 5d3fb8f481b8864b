using System.Runtime.InteropServices;

public static class SecurityHelper
{
	/// <summary>
	/// Int, uint and float sharing the same four bytes, so a value can be read back as raw bits.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct Converter
	{
		[FieldOffset(0)] public int @int;
		[FieldOffset(0)] public uint @uint;
		[FieldOffset(0)] public float @float;
	}

	public static Converter converter;
}
