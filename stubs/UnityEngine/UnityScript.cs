// A stand-in for the Unity engine: the namespaces that the scripts import from UnityScript's
// runtime. Only RuntimeServices.op_Addition is called; the other namespaces are kept by one
// internal type each, which is what lets their using directives compile.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Joins the two as a string, as UnityScript's + does.</summary>
		public static string op_Addition(string lhs, object rhs) => lhs + rhs;
	}
}

namespace UnityScript.Lang
{
	internal static class Przestrzen { }
}
