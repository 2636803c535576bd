using tallaViaCommon.Common.Entity;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace tallaViaCommon.Common.Dao
{
    /// <summary>
    /// Data access for an entity T stored as ORM rows S; the subclass names the table and the
    /// columns.
    /// </summary>
    public abstract class CommonDao<T, S> where T : ICommonEntity<S> where S : class
    {
        protected abstract string GetColumnName(string name);

        protected abstract List<string> GetColumnNames();

        protected abstract T ToEntity(S s);

        protected abstract S ToOrm(T t);

        protected abstract string GetTableName();

        /// <summary>
        /// Selects the rows whose columns equal every condition of param; the values are passed as
        /// parameters.
        /// </summary>
        public List<T> QueryByParam(QueryParam param, DbContext context)
        {
            string sql = "SELECT " + string.Join(", ", GetColumnNames().Select(GetColumnName)) + " FROM " + GetTableName();
            List<object> values = new List<object>();
            List<string> conditions = new List<string>();
            foreach (KeyValuePair<string, object> pair in param)
            {
                conditions.Add(GetColumnName(pair.Key) + " = {" + values.Count + "}");
                values.Add(pair.Value);
            }
            if (conditions.Count > 0)
            {
                sql += " WHERE " + string.Join(" AND ", conditions);
            }
            return context.Database.SqlQuery<S>(sql, values.ToArray()).ToList().Select(ToEntity).ToList();
        }

        public int Save(T t, DbContext context)
        {
            context.Set<S>().Add(ToOrm(t));
            return context.SaveChanges();
        }

        public int Update(T t, DbContext context)
        {
            S s = ToOrm(t);
            context.Set<S>().Attach(s);
            context.Entry(s).State = EntityState.Modified;
            return context.SaveChanges();
        }
    }
}
