/*
 * Loads workbooks together with their sheets and cells as one tree. A lazily created single
 * service, built on the workbook DAO, runs three queries on one database context. They fetch the
 * matching workbooks, then all sheets of those workbooks, then all cells of those sheets, and each
 * child is hung on its parent through dictionaries keyed by id. Failures are logged and reported
 * through the out message, and an empty list is returned.
 */
using tallaViaCommon.Common.Dao;
using tallaViaCommon.Common.Entity;
using tallaViaCommon.Common.Service;
using tallaViaCommon.Utils;
using dradaVia.EXCEL.Dao;
using dradaVia.EXCEL.Entity;
using dradaVia.ORM;
using dradaVia.Properties;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;

namespace dradaVia.EXCEL.Service
{
    public class WorkBookService: CommonService<WorkBookEntity, EXCELWorkBook, DbModelExcel>
    {
        private static object Lock = new object();
        private static WorkBookService Instance = null;

        private WorkBookService() : base(WorkBookDao.GetInstance())
        {
        }

        public static WorkBookService GetInstance()
        {
            if (null == Instance)
            {
                lock (Lock)
                {
                    if (null == Instance)
                    {
                        Instance = new WorkBookService();
                    }
                }
            }
            return Instance;
        }

        /// <summary>
        /// msg stays empty on success. When no workbook matches, both id lists are empty, so the
        /// later queries find nothing and the empty list is returned.
        /// </summary>
        public override List<WorkBookEntity> QueryByParam(QueryParam param, out string msg)
        {
            msg = "";
            using (var context = new DbModelExcel())
            {
                try
                {
                    List<WorkBookEntity> lst = WorkBookDao.GetInstance().QueryByParam(param, context);
                    List<int> workBookIds = new List<int>();
                    // Each workbook id must appear only once: a repeated id makes Dictionary.Add
                    // throw, and the general catch turns that into an empty result.
                    Dictionary<int, WorkBookEntity> workBookDict = new Dictionary<int, WorkBookEntity>();
                    lst.ForEach(x => {
                        workBookIds.Add(x.Id); 
                        workBookDict.Add(x.Id, x);
                    });
                    // Sorting the whole sheet set by sheetindex before appending keeps each
                    // workbook's list in order. For example, rows (book 1, index 2), (book 2,
                    // index 0) and (book 1, index 0) arrive as 0, 0, 2, so book 1 gets index 0 and
                    // then index 2.
                    List<EXCELWorkSheet> workSheets = context.EXCELWorkSheets.Where(x => workBookIds.Contains(x.workbookid))
                                                                      .OrderBy(x => x.sheetindex)
                                                                      .ToList();
                    List<int> workSheetIds = new List<int>();
                    Dictionary<int, WorkSheetEntity> workSheetDict = new Dictionary<int, WorkSheetEntity>();
                    workSheets.ForEach(x => {
                        workSheetIds.Add(x.id);
                        WorkSheetEntity workSheet = new WorkSheetEntity(x);
                        workSheetDict.Add(x.id, workSheet);
                        workBookDict[x.workbookid].WorkSheets.Add(workSheet);
                    });
                    // Cells are filtered by the collected sheet ids and sorted the same way, so
                    // each sheet's WorkCells list follows cellindex.
                    List<EXCELWorkCell> workCells = context.EXCELWorkCells.Where(x => workSheetIds.Contains(x.worksheetid))
                                                                    .OrderBy(x=>x.cellindex)
                                                                    .ToList();
                    workCells.ForEach(x => {
                        workSheetDict[x.worksheetid].WorkCells.Add(new WorkCellEntity(x));
                    });
                    return lst;
                }
                catch (DbEntityValidationException dbEx)
                {
                    // Flattens every validation error of every entity into one comma-separated
                    // message.
                    msg = string.Join(", ", dbEx.EntityValidationErrors.SelectMany(validationResult => validationResult.ValidationErrors)
                                            .Select(m => m.ErrorMessage));
                    LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "QueryByParam", msg);
                    return new List<WorkBookEntity>();
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                    LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "QueryByParam", ex.Message);
                    return new List<WorkBookEntity>();
                }
            }
        }
    }
}
