/*
 * Named container of trait data keyed by trait name, with add, lookup, removal and exact-set
 * matching of trait names. The indexer and GetTraitData return null for unknown names instead of
 * throwing, and GetEnumerator lets foreach walk the trait values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SRAIPlanner
{
    public class SRAIDomainData
    {
        public string DomainName;

        private Dictionary<string, ITraitData> _dicTraitData = new Dictionary<string, ITraitData>();

        /// <summary>
        /// Scratch list reused by IsThisTrait to collect the keys without allocating a new list on
        /// each call.
        /// </summary>
        private List<string> _listCmp = new List<string>();

        public ITraitData this[string traitName] => GetTraitData(traitName);

        public ITraitData AddTraitData(string traitName, ITraitData data = null)
        {
            // An existing trait is replaced only when data is given, and with null data the
            // current entry stays; a new name gets data or a fresh TraitData carrying that name.
            if (HasTrait(traitName))
            {
                if (data != null)
                {
                    _dicTraitData[traitName] = data;
                }
            }
            else
            {
                _dicTraitData.Add(traitName, data ?? new TraitData() { Name = traitName });
            }
            return _dicTraitData[traitName];
        }

        public ITraitData GetTraitData(string traitName)
        {
            if (!HasTrait(traitName))
            {
                return null;
            }
            return _dicTraitData[traitName];
        }

        public void DelTraitData(string traitName)
        {
            if (HasTrait(traitName))
            {
                _dicTraitData.Remove(traitName);
            }
        }

        public bool HasTrait(string traitName)
        {
            return _dicTraitData.ContainsKey(traitName);
        }

        public IEnumerator<ITraitData> GetEnumerator()
        {
            return _dicTraitData.Select(type => type.Value).GetEnumerator();
        }

        /// <summary>
        /// 比较traitList 是是完全相等
        /// </summary>
        /// <param name="listTraitName"></param>
        /// <returns></returns>
        public bool IsThisTrait(List<string> listTraitName)
        {
            if(listTraitName == null)
            {
                return false;
            }
            if(_dicTraitData.Count != listTraitName.Count)
            {
                return false;
            }    
            _listCmp.Clear();
            foreach (var traitData  in _dicTraitData)
            {
                _listCmp.Add(traitData.Key);
            }
            // Intersect yields distinct names, so duplicates in the argument fail the match: keys
            // {A,B} with [B,A] give 2 and return true, while keys {A,B} with [A,A] give 1 and
            // return false.
            if (_listCmp.Intersect(listTraitName).Count() == listTraitName.Count)
            {
                return true;
            }
            return false;
        }
    }
}
