/*
 * Registry of SRAIDomainData keyed by domain name, used to add, rename, look up, remove and
 * enumerate domains, and to find the domain whose trait names match a given list exactly. Lookups
 * return null for unknown names rather than throwing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SRAIPlanner
{
    public class SRAIDomainProvider
    {
        private Dictionary<string, SRAIDomainData> _dicDomainData =
            new Dictionary<string, SRAIDomainData>();

        public SRAIDomainData this[string domainName] => GetDomainData(domainName);

        public SRAIDomainData AddDomainData(string domainName)
        {
            SRAIDomainData domainData = null;
            // A duplicate name only logs and returns the existing domain, so the caller gets the
            // stored instance.
            if (_dicDomainData.TryGetValue(domainName, out domainData))
            {
                DebugUtil.Log("Domain已经存在", "#72ddddff");
                return domainData;
            }
            domainData = new SRAIDomainData() { DomainName = domainName };
            _dicDomainData.Add(domainName, domainData);
            return domainData;
        }

        public void UpdateDomainName(string domainOldName, string domainNewName)
        {
            SRAIDomainData domainData = null;
            // An unknown old name does nothing. The domain object is kept and rekeyed, and the new
            // name must not already exist, because Dictionary.Add throws once the old key has been
            // removed.
            if (_dicDomainData.TryGetValue(domainOldName, out domainData))
            {
                domainData.DomainName = domainNewName;
                _dicDomainData.Remove(domainOldName);
                _dicDomainData.Add(domainNewName, domainData);
            }
        }

        public SRAIDomainData GetDomainData(string domainName)
        {
            SRAIDomainData domainData = null;
            _dicDomainData.TryGetValue(domainName, out domainData);
            return domainData;
        }

        public void DeleteDomainData(string domainName)
        {
            if (_dicDomainData.ContainsKey(domainName))
            {
                _dicDomainData.Remove(domainName);
            }
        }

        public bool HasDomain(string domainName)
        {
            return _dicDomainData.ContainsKey(domainName);
        }

        public IEnumerator<SRAIDomainData> GetEnumerator()
        {
            return _dicDomainData.Select(domainData => domainData.Value).GetEnumerator();
        }

        public void ClearAllDomainData()
        {
            _dicDomainData.Clear();
        }

        public SRAIDomainData GetDomainDataByIndex(int index)
        {
            // Returns null when empty, otherwise the value of the first entry in the dictionary's
            // enumeration order.
            if (_dicDomainData.Count <= 0)
            {
                return null;
            }
            return _dicDomainData.First().Value;
        }

        /// <summary>
        /// 根据链表寻找domainData
        /// </summary>
        /// <param name="listTraitName"></param>
        /// <returns></returns>
        public SRAIDomainData GetDomainDataByTraitNameList(List<string> listTraitName)
        {
            // Returns the first domain in enumeration order whose trait names equal the list as a
            // set, or null when none does.
            foreach (var domain  in _dicDomainData)
            {
                if (domain.Value.IsThisTrait(listTraitName))
                {
                    return domain.Value;
                }
            }
            return null;
        }
    }
}
