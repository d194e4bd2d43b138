/*
 * Holds a league's name and numeric id, filled by PLLeagueDataHelper.
 */
using UnityEngine;

namespace PLLeagueDataObject {
	public class PLLeagueData {
		public string name;
		public int id;
		public PLLeagueData() {
		}
	}
}
