// Stand-in for Boo's runtime (Boo.Lang.dll): four scripts converted from UnityScript import Boo.Lang.Runtime and
// call nothing in it. A namespace with no type in it is not emitted, so it holds one empty internal class.
namespace Boo.Lang.Runtime {
	internal static class Imported { }
}
