namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A dictionary by a primary key, in which a secondary key can be associated with a primary one.
    /// </summary>
    internal class MultiKeyDictionary<TPrimary, TSecondary, TValue> : IEnumerable<KeyValuePair<TPrimary, TValue>>
    {
        private readonly Dictionary<TPrimary, TValue> _values = new Dictionary<TPrimary, TValue>();
        private readonly Dictionary<TSecondary, TPrimary> _secondaryKeys = new Dictionary<TSecondary, TPrimary>();

        public int Count
        {
            get { return _values.Count; }
        }

        public void Add(TPrimary primaryKey, TValue value)
        {
            _values.Add(primaryKey, value);
        }

        /// <summary>Associates the secondary key with an existing primary key.</summary>
        public void Associate(TSecondary secondaryKey, TPrimary primaryKey)
        {
            if (_values.ContainsKey(primaryKey))
                _secondaryKeys[secondaryKey] = primaryKey;
        }

        public bool ContainsPrimaryKey(TPrimary primaryKey)
        {
            return _values.ContainsKey(primaryKey);
        }

        public bool ContainsSecondaryKey(TSecondary secondaryKey)
        {
            return _secondaryKeys.ContainsKey(secondaryKey);
        }

        public bool TryGetValueByPrimaryKey(TPrimary primaryKey, out TValue value)
        {
            return _values.TryGetValue(primaryKey, out value);
        }

        /// <summary>Removes the value and every secondary key associated with it.</summary>
        public void RemoveByPrimaryKey(TPrimary primaryKey)
        {
            if (!_values.Remove(primaryKey))
                return;
            var comparer = EqualityComparer<TPrimary>.Default;
            foreach (var secondary in new List<TSecondary>(_secondaryKeys.Keys))
                if (comparer.Equals(_secondaryKeys[secondary], primaryKey))
                    _secondaryKeys.Remove(secondary);
        }

        public void Clear()
        {
            _values.Clear();
            _secondaryKeys.Clear();
        }

        public IEnumerator<KeyValuePair<TPrimary, TValue>> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
