/*
 * Builds PLLeagueData objects from a list of dictionaries, reading "name" as text and "id" through
 * int.Parse, and keeps them in input order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PLLeagueDataObject {
	internal static class PLLeagueDataHelper {

		public static List<PLLeagueData> ParseLeagueDataArray(IList inputLeagues) {
			List<PLLeagueData> outputLeagues = new List<PLLeagueData>();
			
			for(int i = 0; i < inputLeagues.Count; i++) {							
				PLLeagueData item = new PLLeagueData();
				IDictionary dItem = (IDictionary) inputLeagues[i];
				item.name = dItem["name"].ToString();
				// A missing key or a non-integer id throws, which ends the whole conversion.
				item.id = int.Parse(dItem["id"].ToString());
				
				outputLeagues.Add(item);
			}
			
			return outputLeagues;
		}
	}
}
