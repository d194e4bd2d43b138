/*
 * Turns a list of decoded dictionaries into PLGemsData records, one per element in input order.
 * grade and type are copied as strings, and amount is parsed with int.Parse. A missing key or a
 * non-integer amount throws, and no list is returned.
 */
using System.Collections;
using System.Collections.Generic;

namespace PLGemsDataObject
{
    public class PLGemsData
    {
        public string   grade;
        public string   type;
        public int      amount;
    }

    static class PLGemsDataHelper
    {
        public static List<PLGemsData> ParseGemsDataArray(IList inputGems)
        {
            List<PLGemsData> v_gemsDataArray = new List<PLGemsData>();          

            for (int i=0; i<inputGems.Count; i++)
            {
                IDictionary v_gemsData = (IDictionary)inputGems[i];
                PLGemsData v_gems = new PLGemsData();
                v_gems.grade  = v_gemsData[ "grade" ].ToString();
                v_gems.type   = v_gemsData[ "type" ].ToString();
                v_gems.amount = int.Parse( v_gemsData[ "amount" ].ToString() );
                v_gemsDataArray.Add(v_gems);
            }

            return v_gemsDataArray;
        }
    }
}
