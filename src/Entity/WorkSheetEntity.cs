/*
 * Holds one sheet definition of a workbook together with its ordered cell list. It converts to and
 * from an EXCELWorkSheet row through a property-to-column map, which also serves the column-name
 * lookup and the DAO. WorkCells has no column entry and starts empty after either constructor.
 */
using tallaViaCommon.Common.Entity;
using tallaViaCommon.Utils;
using dradaVia.ORM;
using System.Collections.Generic;

namespace dradaVia.EXCEL.Entity
{
    public class WorkSheetEntity : ICommonEntity<EXCELWorkSheet>
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int WorkBookId { get; set; }
        public string WorkBookName { get; set; }
        public string ClassName { get; set; }
        public int SheetIndex { get; set; }

        public List<WorkCellEntity> WorkCells { get; set; }
        public int HeadStartLine { get; set; }
        public int DataStartLine { get; set; }

        public WorkSheetEntity()
        {
            WorkCells = new List<WorkCellEntity>();
        }

        /// <summary>
        /// Copies the mapped columns from the row, then gives the sheet an empty cell list, which
        /// WorkBookService fills.
        /// </summary>
        public WorkSheetEntity(EXCELWorkSheet workSheet)
        {
            EntityPropHelper<WorkSheetEntity, EXCELWorkSheet>.CopyProp(workSheet, this, GetColumnMap());
            WorkCells = new List<WorkCellEntity>();
        }

        /// <summary>
        /// Lists every property stored in the sheet's row, keyed by property name; WorkCells is
        /// left out of the map.
        /// </summary>
        public static Dictionary<string, string> GetColumnMap()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "id" },
                { "Name", "name" },
                { "WorkBookId", "workbookid" },
                { "WorkBookName", "workbookname" },
                { "ClassName", "classname" },
                { "HeadStartLine", "headstartline" },
                { "DataStartLine", "datastartline" },
                { "SheetIndex", "sheetindex" },
            };
        }

        public EXCELWorkSheet ToOrm()
        {
            EXCELWorkSheet workSheet = new EXCELWorkSheet();
            EntityPropHelper<WorkSheetEntity, EXCELWorkSheet>.CopyProp(this, workSheet, GetColumnMap());
            return workSheet;
        }

        /// <summary>
        /// Returns the mapped column for a known property, for example "SheetIndex" to
        /// "sheetindex", and the input itself otherwise.
        /// </summary>
        public static string GetColumnName(string name)
        {
            Dictionary<string, string> map = GetColumnMap();
            return map.ContainsKey(name) ? map[name] : name;
        }

        public static string GetTableName()
        {
            return "[dbo].[EXCELWorkSheet]";
        }
    }
}
