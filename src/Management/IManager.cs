using System.Collections;
using System.Collections.Generic;

namespace Bamboo.Management {
    /// <summary>
    /// Defines the basic contract for manager classes. Manager classes store and retrieve objects of a manageable type.
    /// </summary>
    /// <typeparam name="T">The type of objects to manage see <see cref="Bamboo.Management.IManageable"/>.</typeparam>
    public interface IManager<T> : ICollection<T> where T : IManageable {
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="args">Parameters for creation.</param>
        T Create(params object[] args);
        /// <summary>
        /// Adds a range of objects to the manageable collection.
        /// </summary>
        /// <param name="items">The objects to add.</param>
        void Add(IEnumerable<T> items);
        /// <summary>
        /// Removes an object from the manageable collection by its identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the object to remove.</param>
        void Remove(object id);
        /// <summary>
        /// Removes a range of objects from the manageable collection by their identifiers.
        /// </summary>
        /// <param name="ids">The unique identifiers of the objects to remove.</param>
        void Remove(IEnumerable ids);
        /// <summary>
        /// Removes some objects from the manageable collection.
        /// </summary>
        /// <param name="items">The objects to remove.</param>
        void Remove(IEnumerable<T> items);
        /// <summary>
        /// Gets a manageable object using its identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the object to get.</param>
        T Get(object id);
        /// <summary>
        /// Gets all objects in the manageable collection.
        /// </summary>
        IEnumerable<T> Get();
        /// <summary>
        /// Updates an object.
        /// </summary>
        /// <param name="item">The object to update.</param>
        void Update(T item);
        /// <summary>
        /// Updates a range of objects.
        /// </summary>
        /// <param name="items">The objects to update.</param>
        void Update(IEnumerable<T> items);
    }
}
