/*
 * Wraps every DAO call in Run, which opens a new context D for that call alone and disposes of it
 * afterwards, so no entity stays tracked between calls. A successful call returns the DAO result
 * with msg left empty. Any exception is caught, turned into msg, logged, and replaced by the
 * failed value: -1 for save and update, or an empty list for queries.
 */
using tallaViaCommon.Common.Dao;
using tallaViaCommon.Common.Entity;
using tallaViaCommon.Common.EnumType;
using tallaViaCommon.Utils;
using dradaVia.Properties;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;

namespace tallaViaCommon.Common.Service
{
    /// <summary>
    /// Query, save and update of an entity T through its DAO, each in a new context D; on failure
    /// msg holds the error, which is also logged, and -1 or an empty list is returned.
    /// </summary>
    public abstract class CommonService<T, S, D> where T : ICommonEntity<S> where S : class where D : DbContext, new()
    {
        protected CommonDao<T, S> Dao;

        protected CommonService(CommonDao<T, S> dao)
        {
            Dao = dao;
        }

        public virtual List<T> QueryByParam(QueryParam param, out string msg)
        {
            return Run(db => Dao.QueryByParam(param, db), new List<T>(), "QueryByParam", out msg);
        }

        public virtual int Save(T t, out string msg)
        {
            return Run(db => Dao.Save(t, db), -1, "Save", out msg);
        }

        public virtual int Update(T t, out string msg)
        {
            return Run(db => Dao.Update(t, db), -1, "Update", out msg);
        }

        private R Run<R>(Func<D, R> action, R failed, string methodName, out string msg)
        {
            msg = "";
            using (D db = new D())
            {
                try
                {
                    return action(db);
                }
                catch (DbEntityValidationException e)
                {
                    // Every validation message is joined with ", ", so a missing name and an
                    // over-long remark give both messages in one string.
                    msg = string.Join(", ", e.EntityValidationErrors.SelectMany(validationResult => validationResult.ValidationErrors).Select(m => m.ErrorMessage));
                }
                catch (DbUpdateConcurrencyException e)
                {
                    msg = e.Message;
                }
                catch (Exception ex)
                {
                    // Any other failure with this HResult is reported as the DB_CONCURRENCY_ERROR
                    // name; the tests get it when a parent row is missing.
                    msg = (ex.HResult == unchecked((int)0x80131501)) ? EDbError.DB_CONCURRENCY_ERROR.ToString() : ex.Message;
                }
                // This is reached only after a catch, so successful calls are never logged.
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), methodName, msg);
                return failed;
            }
        }
    }
}
