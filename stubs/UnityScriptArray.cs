// Stand-in for UnityScript's runtime Array (UnityScript.Lang.Array): a list that scripts push to and
// index, kept in CollectionBase's inner list, which also gives it RemoveAt and Clear.
using System.Collections;

namespace UnityScript.Lang {
	public class Array : CollectionBase {
		public int length {
			get { return InnerList.Count; }
		}

		public object this[int index] {
			get { return InnerList[index]; }
		}

		public void Push(object value) {
			InnerList.Add(value);
		}
	}
}
