// Stand-in for the Boo runtime that UnityScript code uses: ICallable and the equality operator
// with Unity's rule that a destroyed object equals null.
namespace Boo.Lang {
	public interface ICallable {
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static bool EqualityOperator(object lhs, object rhs) {
			UnityEngine.Object l = lhs as UnityEngine.Object;
			UnityEngine.Object r = rhs as UnityEngine.Object;
			if (l != null || r != null || lhs is UnityEngine.Object || rhs is UnityEngine.Object) {
				return l == r;
			}
			return object.Equals(lhs, rhs);
		}
	}
}
