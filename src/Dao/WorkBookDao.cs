/*
 * Connects the generic data-access base to workbook rows. One lazily created instance supplies the
 * table name, the property-to-column mapping and the conversions between EXCELWorkBook rows and
 * WorkBookEntity objects. Each of these is handed on to static members of WorkBookEntity.
 */
using tallaViaCommon.Common.Dao;
using dradaVia.EXCEL.Entity;
using dradaVia.ORM;
using System.Collections.Generic;
using System.Linq;

namespace dradaVia.EXCEL.Dao
{
    public class WorkBookDao: CommonDao<WorkBookEntity, EXCELWorkBook>
    {
        private static object Lock = new object();
        private static WorkBookDao Instance = null;

        private WorkBookDao()
        {
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both saw null from each creating their own instance.
        /// </summary>
        public static WorkBookDao GetInstance()
        {
            if (null == Instance)
            {
                lock (Lock)
                {
                    if (null == Instance)
                    {
                        Instance = new WorkBookDao();
                    }
                }
            }
            return Instance;
        }

        protected override string GetColumnName(string name)
        {
            return WorkBookEntity.GetColumnName(name);
        }

        protected override List<string> GetColumnNames()
        {
            return WorkBookEntity.GetColumnMap().Keys.ToList();
        }

        protected override WorkBookEntity ToEntity(EXCELWorkBook s)
        {
            return new WorkBookEntity(s);
        }

        protected override EXCELWorkBook ToOrm(WorkBookEntity t)
        {
            return t.ToOrm();
        }

        protected override string GetTableName()
        {
            return WorkBookEntity.GetTableName();
        }
    }
}
