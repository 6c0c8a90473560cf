using System; 
using System.Collections;

namespace MIVEZA.Files
{
	/// <summary>
	/// Collection of UI states.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("387F5C32-408C-4b75-B48E-9F43D3AB82B3")]
	public class StateCollection : ICollection, IStateCollection
	{

        /// <summary>
        /// Explicit implementation of <see cref="IStateCollection.Count"/>
        /// </summary>
        int IStateCollection.Count
        {
            get { return Count; }
        }

        /// <summary>
        /// Gets the <see cref="IState"/> item with the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The item.</returns>
        public IState get_ItemIf(int index)
        {
            // Throws ArgumentOutOfRangeException when index is outside 0..Count-1.
            return (IState)_items[index];
        }

        /// <summary>
        /// Sets the <see cref="IState"/> item with the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void set_ItemIf(int index, IState item)
        {
            _items[index] = item;
        }

		private readonly ArrayList _items;

		/// <summary>
        /// Constructor.
        /// </summary>
        public StateCollection()
		{
			_items = new ArrayList();
		}

		/// <summary>
		/// Clears the collection
		/// </summary>
		public void Clear()
		{
			if (_items == null)
				return;
			_items.Clear();
		} //Clear

		/// <summary>
		/// Removes the element at the specified index of the collection.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveAt(int index)
		{
			if (_items == null)
				return;
			_items.RemoveAt(index);
		} //RemoveAt

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(State item)
		{
			if (_items == null)
				return;
			_items.Remove(item);
		} //Remove


		/// <summary>
		/// Adds the specified item to the collection.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void Add(State item)
		{
			if (_items == null)
				return;
			_items.Add(item);
		} //Add

		/// <summary>
		/// Adds the specified item to the collection.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void Add(IState item)
		{
			// The cast throws InvalidCastException for an IState that does not derive from State.
			Add((State)item);
		} //Add

		/// <summary>
		/// Determines whether the collection contains the specified item.
		/// </summary>
		/// <param name="item">The item to compare.</param>
		/// <returns>True if the item is contained in the collection; otherwise false.</returns>
		public bool Contains(State item)
		{
			// Returns false, not null, when the list is missing; Contains on ArrayList compares
			// with Equals, so two distinct states with the same ID do not match.
			return _items?.Contains(item) == true;
		} //Contains


		/// <summary>
		/// Gets the index of the specified item.
		/// </summary>
		/// <param name="item">The element to get the index for.</param>
		/// <returns>The index of the element found; otherwise -1.</returns>
		public int IndexOf(State item)
		{
			return _items.IndexOf(item);
		} //IndexOf


		/// <summary>
		/// Gets the index of the specified item.
		/// </summary>
		/// <param name="id">The <see cref="State.ID"/> of the element to search for.</param>
		/// <returns>The index of the element found; otherwise -1.</returns>
		public int IndexOf(string id)
		{
			// Linear scan using string equality on ID; the first match wins when IDs repeat. The
			// nested IndexOf(State) scans again, so it finds the first item that equals o.
			foreach (State o in _items)
			{
				if (o.ID == id)
				{
					// Delegates to IndexOf(State), which can only return the position of o or of
					// an earlier item equal to it.
					return IndexOf(o);
				} //if
			} //foreach
			return -1;
		} //IndexOf

		/// <summary>
		/// Gets an enumerator to enumerte all items of the collection.
		/// </summary>
		/// <returns>An enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			// Yields null when the list is missing, so a foreach over this collection would then
			// throw rather than loop zero times.
			return _items?.GetEnumerator();
		} //GetEnumerator

		#region ICollection Members

		/// <summary>
		/// Gets an object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"/>.
		/// </summary>
		/// <returns>An object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"/>.</returns>
		public object SyncRoot => null;

        /// <summary>
		/// Gets a value indicating whether access to the <see cref="T:System.Collections.ICollection"/> is synchronized (thread safe).
		/// </summary>
		/// <returns>
		/// true if access to the <see cref="T:System.Collections.ICollection"/> is synchronized (thread safe); otherwise, false.
		/// </returns>
		public bool IsSynchronized => false;

        /// <summary>
		/// Copies the elements of the <see cref="T:System.Collections.ICollection"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
		/// </summary>
		/// <param name="dest">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
		/// <exception cref="T:System.ArgumentNullException">
		/// 	<paramref name="dest"/> is null.
		/// </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// 	<paramref name="index"/> is less than zero.
		/// </exception>
		/// <exception cref="T:System.ArgumentException">
		/// 	<paramref name="dest"/> is multidimensional, or the number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space from <paramref name="index"/> to the end of the destination <paramref name="dest"/>.
		/// </exception>
		/// <exception cref="T:System.InvalidCastException">
		/// 	The type of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="dest"/>.
		/// </exception>
		public void CopyTo(Array dest, int index)
		{
			if (_items == null)
				return;
			_items.CopyTo(dest, index);
		} //CopyTo

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Gets the counter of the collection.
		/// </summary>
		/// <returns>The counter.</returns>
		public int Count
		{
			get
			{
				// Reports 0 instead of throwing when the list is missing.
				return _items?.Count ?? 0;
			} //get

		} //Count


		/// <summary>
		/// Gets or sets the <see cref="State"/> item with the specified index.
		/// </summary>
		public virtual State this[int index]
		{
			get
			{
				return (State)this._items[index];
			} //get
			set
			{
				_items[index] = value;
			} //set
		} //this[]


		/// <summary>
		/// Gets the <see cref="State"/> item with the specified id.
		/// </summary>
		/// <param name="id">The id of the <see cref="State"/> item to find.</param>
		/// <returns>The appropriate <see cref="State"/>, or <see langword="null"/> if there is no element found with the specific id.</returns>
		public State Find(string id)
		{
			// Ordinal compare, so the lookup is case-sensitive and culture-independent. Returns
			// the first match when IDs repeat; null when none matches or id is null and no item
			// has a null ID.
			for (int i = 0; i < _items.Count; i++)
			{
				if (String.CompareOrdinal(this[i].ID, id) == 0)
				{
					return this[i];
				}					
			}
			return null;
		} //Find		

        /// <summary>
        /// Gets the <see cref="IState"/> item with the specified id.
        /// </summary>
        /// <param name="id">The id of the item to find.</param>
        /// <returns>The appropriate item, or <see langword="null"/> if there is no element found with the specific id.</returns>
        public IState FindIf(string id)
        {
            return Find(id);
        } //FindIf
		#endregion
	} //StateCollection
}
