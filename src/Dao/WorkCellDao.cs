/*
 * Connects the generic data-access base to cell rows through one shared, lazily built instance.
 * The table name, the column-name lookup and the conversions between EXCELWorkCell and
 * WorkCellEntity all come from WorkCellEntity, so this class adds no mapping of its own.
 */
using tallaViaCommon.Common.Dao;
using dradaVia.EXCEL.Entity;
using dradaVia.ORM;
using System.Collections.Generic;
using System.Linq;

namespace dradaVia.EXCEL.Dao
{
    public class WorkCellDao : CommonDao<WorkCellEntity, EXCELWorkCell>
    {
        private static object Lock = new object();
        private static WorkCellDao Instance = null;

        private WorkCellDao()
        {
        }

        /// <summary>
        /// The lock is taken only while no instance exists; the second null test inside it stops a
        /// thread that waited on the lock from replacing the instance another thread just created.
        /// </summary>
        public static WorkCellDao GetInstance()
        {
            if (null == Instance)
            {
                lock (Lock)
                {
                    if (null == Instance)
                    {
                        Instance = new WorkCellDao();
                    }
                }
            }
            return Instance;
        }

        protected override string GetColumnName(string name)
        {
            return WorkCellEntity.GetColumnName(name);
        }

        protected override List<string> GetColumnNames()
        {
            return WorkCellEntity.GetColumnMap().Keys.ToList();
        }

        protected override WorkCellEntity ToEntity(EXCELWorkCell s)
        {
            return new WorkCellEntity(s);
        }

        protected override EXCELWorkCell ToOrm(WorkCellEntity t)
        {
            return t.ToOrm();
        }

        protected override string GetTableName()
        {
            return WorkCellEntity.GetTableName();
        }
    }
}
