using System;
using System.Collections;
using System.Collections.Generic;

namespace Bamboo.Management {
    /// <summary>
    /// Abstract base that leaves all storage to derived classes. It supplies only the read-only
    /// flag and a CopyTo built on Get(), so a derived class must implement Get() for CopyTo to
    /// work.
    /// </summary>
    [Serializable]
    public abstract class Manager<T> : IManager<T> where T : IManageable {
        /// <summary>
        /// Gets the number of elements contained in the System.Collections.Generic.IEnumerable`1 object.
        /// </summary>
        public abstract int Count { get; }
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="args">Parameters for creation.</param>
        public abstract T Create(params object[] args);
        /// <summary>
        /// Adds an object to the manageable collection.
        /// </summary>
        /// <param name="item">The object to add.</param>
        public abstract void Add(T item);
        /// <summary>
        /// Adds a range of objects to the manageable collection.
        /// </summary>
        /// <param name="items">The objects to add.</param>
        public abstract void Add(IEnumerable<T> items);
        /// <summary>
        /// Removes an object from the manageable collection by its identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the object to remove.</param>
        public abstract void Remove(object id);
        /// <summary>
        /// Removes a range of objects from the manageable collection by their identifiers.
        /// </summary>
        /// <param name="ids">The unique identifiers of the objects to remove.</param>
        public abstract void Remove(IEnumerable ids);
        /// <summary>
        /// Removes an object from the manageable collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <returns>true if the object was successfully removed from the manageable collection; otherwise, false.</returns>
        public abstract bool Remove(T item);
        /// <summary>
        /// Removes a range of objects from the manageable collection.
        /// </summary>
        /// <param name="items">The objects to remove.</param>
        public abstract void Remove(IEnumerable<T> items);
        /// <summary>
        /// Removes all objects from the manageable collection.
        /// </summary>
        public abstract void Clear();
        /// <summary>
        /// Determines whether the manageable collection contains an item.
        /// </summary>
        /// <param name="item">The object to locate in the manageable collection.</param>
        /// <returns>true if an item is in the manageable collection; otherwise, false.</returns>
        public abstract bool Contains(T item);
        /// <summary>
        /// Gets a manageable object using its identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the object to get.</param>
        public abstract T Get(object id);
        /// <summary>
        /// Gets all objects in the manageable collection.
        /// </summary>
        public abstract IEnumerable<T> Get();
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public abstract IEnumerator<T> GetEnumerator();
        /// <summary>
        /// Updates an object.
        /// </summary>
        /// <param name="item">The object to update.</param>
        public abstract void Update(T item);
        /// <summary>
        /// Updates a range of objects.
        /// </summary>
        /// <param name="items">The objects to update.</param>
        public abstract void Update(IEnumerable<T> items);
        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        /// <returns>always false.</returns>
        public virtual bool IsReadOnly {
            // Derived managers that reject changes can override this to return true.
            get { return false; }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies the elements of the manageable collection to an System.Array, starting at a particular index.
        /// </summary>
        /// <param name="offset">The array index at which copying begins.</param>
        public virtual void CopyTo(T[] array, int offset) {
            // The array is written from offset upward. For example, offset 2 with three stored
            // items fills indexes 2, 3 and 4.
            var index = offset;

            // Copying walks Get() and never checks Count or the array length. If the array is too
            // small, the first write past its end throws, and the elements already copied stay in
            // place.
            var items = Get();
            foreach (var item in items) 
                array[index++] = item;
        }
    }
}
