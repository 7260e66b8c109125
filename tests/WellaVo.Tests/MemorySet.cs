/*
 * Every query builds a fresh IQueryable over Local, so entities added earlier in a test show up in
 * later queries without any save. Added grows only through AddRange, which lets a test tell bulk
 * inserts from single ones.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// A set over a list for the test contexts: queries, adds, removes and finds run in memory, and
    /// AddRange records what it got. Removing an entity the set does not hold throws, as EF's does.
    /// </summary>
    internal class MemorySet<T> : DbSet<T>, IQueryable<T>
        where T : class
    {
        private readonly ObservableCollection<T> local = new ObservableCollection<T>();

        /// <summary>
        /// Filled only by AddRange; Add and Remove leave it as it is, so a removed entity stays
        /// listed here.
        /// </summary>
        public List<T> Added { get; } = new List<T>();

        public override ObservableCollection<T> Local => this.local;

        Type IQueryable.ElementType => typeof(T);

        /// <summary>
        /// Both members build a new queryable over Local on each call, so a query sees the list as
        /// it stands when it runs.
        /// </summary>
        Expression IQueryable.Expression => this.local.AsQueryable().Expression;

        IQueryProvider IQueryable.Provider => this.local.AsQueryable().Provider;

        public override T Add(T entity)
        {
            this.local.Add(entity);
            return entity;
        }

        public override IEnumerable<T> AddRange(IEnumerable<T> entities)
        {
            // Materialised once so a lazy sequence is not enumerated twice, and the list returned
            // is the one whose items were added.
            var list = entities.ToList();
            this.Added.AddRange(list);
            list.ForEach(x => this.local.Add(x));
            return list;
        }

        public override T Remove(T entity)
        {
            if (!this.local.Remove(entity))
            {
                throw new InvalidOperationException("The object cannot be deleted because it was not found in the ObjectStateManager.");
            }
            return entity;
        }

        public override IEnumerable<T> RemoveRange(IEnumerable<T> entities)
        {
            // ToList copies the input first, so passing Local itself does not change the
            // collection being looped over. The first entity the set does not hold throws, and the
            // ones before it stay removed.
            foreach (var entity in entities.ToList())
            {
                this.Remove(entity);
            }
            return entities;
        }

        public override T Find(params object[] keyValues)
        {
            // Only the first key value is used, compared by Equals against each entity's Id read
            // through dynamic. It matches only when both have the same runtime type, more than one
            // match throws, and an entity type without an Id fails at runtime.
            return this.local.SingleOrDefault(x => Equals(((dynamic)x).Id, keyValues[0]));
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => this.local.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.local.GetEnumerator();
    }
}
