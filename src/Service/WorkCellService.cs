/*
 * Saves and updates worksheet-cell records through one lazily created service instance that wraps
 * the cell DAO. Before each write it looks up the cell's sheet id in the sheets table of a fresh
 * context. It then copies the sheet name, workbook name and workbook id onto the entity. The same
 * context is passed to the DAO for the write and is disposed afterwards. No exception escapes:
 * each is turned into text in msg, logged, and reported as -1.
 */
using tallaViaCommon.Common.Dao;
using tallaViaCommon.Common.EnumType;
using tallaViaCommon.Common.Service;
using tallaViaCommon.Utils;
using dradaVia.EXCEL.Dao;
using dradaVia.EXCEL.Entity;
using dradaVia.ORM;
using dradaVia.Properties;
using System;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;

namespace dradaVia.EXCEL.Service
{
    public class WorkCellService:CommonService<WorkCellEntity,EXCELWorkCell, DbModelExcel>
    {
        /// <summary>
        /// Guards the first creation in GetInstance so two threads cannot each build an instance.
        /// </summary>
        private static Object Lock = new Object();
        private static WorkCellService Instance = null;
        /// <summary>
        /// Being private, the constructor leaves GetInstance as the only way to get an instance; it
        /// hands the DAO singleton to the base service.
        /// </summary>
        private WorkCellService() : base(WorkCellDao.GetInstance())
        {
        }

        public static WorkCellService GetInstance()
        {
            if (Instance == null)
            {
                lock (Lock)
                {
                    // The second check is needed because another thread may have created the
                    // instance while this one waited for the lock.
                    if (Instance == null)
                    {
                        Instance = new WorkCellService();
                    }
                }
            }
            return Instance;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="t">对象</param>
        /// <param name="msg">消息</param>
        /// <returns></returns>
        public override int Save(WorkCellEntity t, out String msg)
        {
            msg = "";
            // A new context per call serves both the sheet lookup and the DAO write, and the
            // finally block disposes it whatever the outcome.
            DbModelExcel db = new DbModelExcel();
            try
            {
                // ToList runs the query now, while the context is open. Example: WorkSheetId 7
                // matching sheet "S" in workbook 3 "B" sets those three fields from the first row.
                // If no row matches, the names become "" and WorkBookId becomes 0, and the write
                // still goes ahead.
                var workSheets = db.EXCELWorkSheets.Where(x => x.id == t.WorkSheetId).Select(x => new { x.id, x.name, x.workbookid, x.workbookname }).ToList();
                t.WorkSheetName = workSheets.Count > 0 ? workSheets[0].name : "";
                t.WorkBookName = workSheets.Count > 0 ? workSheets[0].workbookname : "";
                t.WorkBookId = workSheets.Count > 0 ? workSheets[0].workbookid : 0;
                return WorkCellDao.GetInstance().Save(t, db);
            }
            catch (DbEntityValidationException e)
            {
                // Flattens every property error of every invalid entity into one comma-separated
                // message.
                var errorMessages = e.EntityValidationErrors.SelectMany(validationResult => validationResult.ValidationErrors).Select(m => m.ErrorMessage);
                msg = string.Join(", ", errorMessages);
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "Save", msg);
                return -1;
            }
            catch (DbUpdateConcurrencyException e)
            {
                msg = e.Message;
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "Save", e.Message);
                return -1;
            }
            catch (Exception ex)
            {
                // When HResult equals the code tested here, msg carries the EDbError concurrency
                // name instead of the exception text.
                msg = (ex.HResult == unchecked((int)0x80131501)) ? EDbError.DB_CONCURRENCY_ERROR.ToString() : ex.Message;
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "Save", msg);
                return -1;
            }
            finally
            {
                db?.Dispose();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="t">对象</param>
        /// <param name="msg">消息</param>
        /// <returns></returns>
        public override int Update(WorkCellEntity t, out String msg)
        {
            msg = "";
            DbModelExcel db = new DbModelExcel();
            try
            {
                // Same sheet lookup and field copy as Save, so an update also refreshes the names
                // if the cell moved to another sheet.
                var workSheets = db.EXCELWorkSheets.Where(x => x.id == t.WorkSheetId).Select(x => new { x.id, x.name, x.workbookid, x.workbookname }).ToList();
                t.WorkSheetName = workSheets.Count > 0 ? workSheets[0].name : "";
                t.WorkBookName = workSheets.Count > 0 ? workSheets[0].workbookname : "";
                t.WorkBookId = workSheets.Count > 0 ? workSheets[0].workbookid : 0;
                return WorkCellDao.GetInstance().Update(t, db);
            }
            catch (DbEntityValidationException e)
            {
                var errorMessages = e.EntityValidationErrors.SelectMany(validationResult => validationResult.ValidationErrors).Select(m => m.ErrorMessage);
                msg = string.Join(", ", errorMessages);
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "Update", msg);
                return -1;
            }
            catch (DbUpdateConcurrencyException e)
            {
                msg = e.Message;
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "Update", e.Message);
                return -1;
            }
            catch (Exception ex)
            {
                // Same HResult mapping as in Save.
                msg = (ex.HResult == unchecked((int)0x80131501)) ? EDbError.DB_CONCURRENCY_ERROR.ToString() : ex.Message;
                LogTextHelper.WriteLog(Resources.LogDir, this.ToString(), "Update", msg);
                return -1;
            }
            finally
            {
                db?.Dispose();
            }
        }
    }
}
