// Stands in for LeanCloud.AVQuery<T> (LeanCloud .NET SDK): equality filters, order and limit run over the stored objects of one class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LeanCloud
{
    public class AVQuery<T> where T : AVObject
    {
        private readonly string m_className;
        private readonly List<KeyValuePair<string, object>> m_where = new List<KeyValuePair<string, object>>();
        private string m_orderKey;
        private bool m_descending;
        private int m_limit = 100;

        public AVQuery(string className)
        {
            m_className = className;
        }

        public AVQuery<T> WhereEqualTo(string key, object value)
        {
            AVQuery<T> query = Copy();
            query.m_where.Add(new KeyValuePair<string, object>(key, value));
            return query;
        }

        public AVQuery<T> OrderByDescending(string key)
        {
            AVQuery<T> query = Copy();
            query.m_orderKey = key;
            query.m_descending = true;
            return query;
        }

        public AVQuery<T> Limit(int count)
        {
            AVQuery<T> query = Copy();
            query.m_limit = count;
            return query;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return AVStore.Run(() => Find(m_limit));
        }

        /// <summary>Faults with ObjectNotFound when nothing matches.</summary>
        public Task<T> FirstAsync()
        {
            return AVStore.Run(() =>
            {
                T first = Find(1).FirstOrDefault();
                if (first == null)
                {
                    throw new AVException(AVException.ErrorCode.ObjectNotFound, "No results matched the query.");
                }
                return first;
            });
        }

        /// <summary>
        /// Queries never leave the device: every call reads and decodes all stored records of the
        /// class and filters them in memory, while the real SDK sends the conditions to the server.
        /// </summary>
        private IEnumerable<T> Find(int limit)
        {
            IEnumerable<T> found = AVStore.LoadAll(m_className)
                .Select(record =>
                {
                    T item = typeof(T) == typeof(AVUser) ? (T)(AVObject)new AVUser() : (T)new AVObject(m_className);
                    item.LoadRecord(record);
                    return item;
                })
                .Where(item => m_where.All(w => AVStore.AreEqual(item.GetForQuery(w.Key), w.Value)))
                .OrderBy(item => item.CreatedAt)
                .ThenBy(item => item.ObjectId, StringComparer.Ordinal);
            if (m_orderKey != null)
            {
                var comparer = Comparer<object>.Create(AVStore.Compare);
                found = m_descending ? found.OrderByDescending(item => item.GetForQuery(m_orderKey), comparer)
                    : found.OrderBy(item => item.GetForQuery(m_orderKey), comparer);
            }
            return found.Take(Math.Max(0, limit)).ToList();
        }

        private AVQuery<T> Copy()
        {
            var query = new AVQuery<T>(m_className)
            {
                m_orderKey = m_orderKey,
                m_descending = m_descending,
                m_limit = m_limit
            };
            query.m_where.AddRange(m_where);
            return query;
        }
    }
}
