/*
 * Returns fixed results without any database call: the save always reports "success" and the patch
 * query always yields an empty list.
 */
using FensaTro;
using DataAccessLayer;
using System.Collections.Generic;

namespace DataAccessLayer
{
    public class HotFixDl
    {
        public string SaveHotFixPatch(HotFix objFilter)
        {
            return "success";
        }

        public List<HotFixDetails> GetPatchData(HotFixDetailsFilter objFilter)
        {
            return new List<HotFixDetails>();
        }
    }
}
