/*
 * Saves and updates worksheet records through one lazily created service instance that wraps the
 * sheet DAO. Before each write it reads the workbook named by the entity's WorkBookId from a fresh
 * context. It copies that workbook's name onto the entity, then passes the entity and the same
 * context to the DAO. Every exception becomes a message in msg, is logged, and gives -1. The
 * context is disposed in all cases.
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
    public class WorkSheetService:CommonService<WorkSheetEntity, EXCELWorkSheet, DbModelExcel>
    {
        /// <summary>
        /// Lock used only for the first creation of the instance.
        /// </summary>
        private static Object Lock = new Object();
        private static WorkSheetService Instance = null;
        private WorkSheetService() : base(WorkSheetDao.GetInstance())
        {
        }

        public static WorkSheetService GetInstance()
        {
            if (Instance == null)
            {
                lock (Lock)
                {
                    // Rechecked inside the lock because another thread may have created the
                    // instance while this one waited.
                    if (Instance == null)
                    {
                        Instance = new WorkSheetService();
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
        public override int Save(WorkSheetEntity t, out String msg)
        {
            msg = "";
            // One context per call, shared by the workbook lookup and the DAO write, and disposed
            // in finally.
            DbModelExcel db = new DbModelExcel();
            try
            {
                // Only the name is taken and WorkBookId is left as given. Example: WorkBookId 3
                // with workbook "B" sets WorkBookName to "B". An unknown id sets it to "" and the
                // save is still attempted.
                var workBooks = db.EXCELWorkBooks.Where(x => x.id == t.WorkBookId).Select(x=>new { x.id,x.name} ).ToList();
                t.WorkBookName = workBooks.Count>0? workBooks[0].name:"";
                return WorkSheetDao.GetInstance().Save(t, db);
            }
            catch (DbEntityValidationException e)
            {
                // Joins all validation messages with ", " into msg.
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
                // One specific HResult is reported as the EDbError concurrency name; other
                // failures keep their own message.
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
        public override int Update(WorkSheetEntity t, out String msg)
        {
            msg = "";
            DbModelExcel db = new DbModelExcel();
            try
            {
                var workBooks = db.EXCELWorkBooks.Where(x => x.id == t.WorkBookId).Select(x => new { x.id, x.name }).ToList();
                // Refreshes the stored workbook name on update, the same way Save does.
                t.WorkBookName = workBooks.Count > 0 ? workBooks[0].name : "";
                return WorkSheetDao.GetInstance().Update(t, db);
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
