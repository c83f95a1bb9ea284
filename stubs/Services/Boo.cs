// Small working replacement for the Boo runtime's RuntimeServices, as the game's scripts call it.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Boo's truth: null, false, zero and the empty string are false.</summary>
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length > 0;
			if (value is System.IConvertible c) return c.ToDouble(null) != 0;
			return true;
		}
	}
}
