/*
 * Holds one workbook definition and converts it to and from its EXCELWorkBook row. One
 * property-to-column map serves both directions, the column-name lookup and the data-access layer.
 * The WorkSheets list has no column entry, so it is filled separately and starts empty after
 * either constructor.
 */
using tallaViaCommon.Common.Entity;
using tallaViaCommon.Utils;
using dradaVia.ORM;
using System.Collections.Generic;

namespace dradaVia.EXCEL.Entity
{
    public class WorkBookEntity: ICommonEntity<EXCELWorkBook>
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Remark { get; set; }
        public string TemplatePath { get; set; }
        public int NeedTemplate { get; set; }
        public string ServerPath { get; set; }
        public string ServerFileName { get; set; }
        public int HeadStartLine { get; set; }
        public int DataStartLine { get; set; }

        public List<WorkSheetEntity> WorkSheets { get; set; }

        public WorkBookEntity()
        {
            WorkSheets = new List<WorkSheetEntity>();
        }

        /// <summary>
        /// Fills the mapped properties from the row, then creates an empty WorkSheets list for
        /// callers to attach sheets to afterwards.
        /// </summary>
        public WorkBookEntity(EXCELWorkBook workBook)
        {
            EntityPropHelper<WorkBookEntity, EXCELWorkBook>.CopyProp(workBook, this, GetColumnMap());
            WorkSheets = new List<WorkSheetEntity>();
        }

        public EXCELWorkBook ToOrm()
        {
            EXCELWorkBook workBook = new EXCELWorkBook();
            EntityPropHelper<WorkBookEntity, EXCELWorkBook>.CopyProp(this, workBook, GetColumnMap());
            return workBook;
        }

        /// <summary>
        /// Builds a fresh dictionary on every call, keyed by property name with the lowercase
        /// column name as the value, so a caller that changes it affects no other caller.
        /// </summary>
        public static Dictionary<string, string> GetColumnMap()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "id" },
                { "Name", "name" },
                { "Remark", "remark" },
                { "TemplatePath", "templatepath" },
                { "NeedTemplate", "needtemplate" },
                { "ServerPath", "serverpath" },
                { "ServerFileName", "serverfilename" },
                { "HeadStartLine", "headstartline" },
                { "DataStartLine", "datastartline" },
            };
        }

        /// <summary>
        /// Names without an entry pass through unchanged: "Name" gives "name", while "WorkSheets"
        /// gives "WorkSheets".
        /// </summary>
        public static string GetColumnName(string name)
        {
            Dictionary<string, string> map = GetColumnMap();
            return map.ContainsKey(name) ? map[name] : name;
        }

        public static string GetTableName()
        {
            return "[dbo].[EXCELWorkBook]";
        }
    }
}
