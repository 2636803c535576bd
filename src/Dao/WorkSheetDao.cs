/*
 * Connects the generic data-access base to sheet rows through one lazily created instance. The
 * table name, the property-to-column mapping and the conversions between EXCELWorkSheet and
 * WorkSheetEntity are taken from WorkSheetEntity's static members and constructors.
 */
using tallaViaCommon.Common.Dao;
using dradaVia.EXCEL.Entity;
using dradaVia.ORM;
using System.Collections.Generic;
using System.Linq;

namespace dradaVia.EXCEL.Dao
{
    public class WorkSheetDao : CommonDao<WorkSheetEntity, EXCELWorkSheet>
    {
        private static object Lock = new object();
        private static WorkSheetDao Instance = null;

        private WorkSheetDao()
        {
        }

        /// <summary>
        /// The first null test avoids locking on every call after creation, and the repeated test
        /// inside the lock ensures only one WorkSheetDao is ever built, even when several threads
        /// race here.
        /// </summary>
        public static WorkSheetDao GetInstance()
        {
            if (null == Instance)
            {
                lock (Lock)
                {
                    if (null == Instance)
                    {
                        Instance = new WorkSheetDao();
                    }
                }
            }
            return Instance;
        }

        protected override string GetColumnName(string name)
        {
            return WorkSheetEntity.GetColumnName(name);
        }

        protected override List<string> GetColumnNames()
        {
            return WorkSheetEntity.GetColumnMap().Keys.ToList();
        }

        protected override WorkSheetEntity ToEntity(EXCELWorkSheet s)
        {
            return new WorkSheetEntity(s);
        }

        protected override EXCELWorkSheet ToOrm(WorkSheetEntity t)
        {
            return t.ToOrm();
        }

        protected override string GetTableName()
        {
            return WorkSheetEntity.GetTableName();
        }
    }
}
