/*
 * Implements IDictionary on top of a KeyedCollection that takes each pair's Key as its key, so
 * pairs stay in insertion order and are looked up by key. Every member forwards to the single
 * keyPairs field. TryGetValue, the indexer getter and Remove(key) check Contains first, so a
 * missing key gives false or default(TValue) rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DeskConnect.Helper
{
	public class HashList<TKey, TValue> : IDictionary<TKey, TValue>
	{
		KeyedValuePairCollection<TKey, TValue> keyPairs = new KeyedValuePairCollection<TKey, TValue>();

		#region IDictionary<TKey,TValue> Members

		public bool ContainsKey(TKey key)
		{
			return this.keyPairs.Contains(key);
		}

		/// <summary>
		/// KeyedCollection throws ArgumentException for a key that is already present, so Add never
		/// overwrites; use the indexer to replace a value.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			this.keyPairs.Add(new KeyValuePair<TKey, TValue>(key, value));
		}

		public bool Remove(TKey key)
		{
			if (!this.keyPairs.Contains(key))
				return false;

			this.keyPairs.Remove(key);
			return true;
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			if (!this.keyPairs.Contains(key))
			{
				value = default( TValue );
				return false;
			}

			value = this.keyPairs[key].Value;
			return true;
		}

		/// <summary>
		/// The getter returns default(TValue) for a missing key, so an absent key and a stored
		/// default value look the same; TryGetValue tells them apart.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				if (!this.keyPairs.Contains(key))
					return default(TValue);

				return this.keyPairs[key].Value;
			}
			// Replacing removes the old pair and appends the new one, so the key moves to the end:
			// with (a,1),(b,2), setting this[a] = 3 leaves (b,2),(a,3).
			set
			{
				if (this.keyPairs.Contains(key))
					this.Remove(key);

				this.Add(key, value);
			}
		}

		/// <summary>
		/// Builds a new list on each call, so changing the returned collection does not change the
		/// dictionary.
		/// </summary>
		public ICollection<TKey> Keys
		{
			get {
				ICollection<TKey> keys = new List<TKey>();
				foreach (KeyValuePair<TKey,TValue> keyValue in this.keyPairs)
				{
					keys.Add(keyValue.Key);
				}
				return keys;
			}
		}

		public ICollection<TValue> Values
		{
			get {
				ICollection<TValue> values = new List<TValue>();
				foreach (KeyValuePair<TKey, TValue> keyValue in this.keyPairs)
				{
					values.Add(keyValue.Value);
				}
				return values;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return this.keyPairs.GetEnumerator();
		}

		#endregion

		#region ICollection<KeyValuePair<TKey,TValue>> Members

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			this.keyPairs.Add(item);
		}

		public void Clear()
		{
			this.keyPairs.Clear();
		}

		/// <summary>
		/// Compares key and value together, so a matching key with a different value gives false.
		/// </summary>
		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			return this.keyPairs.Contains(item);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			this.keyPairs.CopyTo(array, arrayIndex);
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			return this.keyPairs.Remove(item);
		}

		public int Count
		{
			get { return this.keyPairs.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion

		#region IEnumerable<KeyValuePair<TKey,TValue>> Members

		System.Collections.Generic.IEnumerator<KeyValuePair<TKey, TValue>> System.Collections.Generic.IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
		{
			return this.keyPairs.GetEnumerator();
		}

		#endregion
	}

	class KeyedValuePairCollection<TKey, TValue> : KeyedCollection<TKey, KeyValuePair<TKey, TValue>>
	{
		protected override TKey GetKeyForItem(KeyValuePair<TKey, TValue> item)
		{
			return item.Key;
		}
	}
}
