/*
 * Holds one cell definition of a sheet and converts it to and from its EXCELWorkCell row. The
 * conversion goes through one property-to-column map, which also backs the column-name lookup. The
 * cell stores the id and the name of both its sheet and its workbook as its own columns, and it
 * has no child collection.
 */
using tallaViaCommon.Common.Entity;
using tallaViaCommon.Utils;
using dradaVia.ORM;
using System.Collections.Generic;

namespace dradaVia.EXCEL.Entity
{
    public class WorkCellEntity: ICommonEntity<EXCELWorkCell>
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
        public string PropName { get; set; }
        public int WorkSheetId { get; set; }
        public string WorkSheetName { get; set; }
        public int WorkBookId { get; set; }
        public string WorkBookName { get; set; }
        public int DataType { get; set; }
        public int IsEnum { get; set; }
        public string EnumClass { get; set; }
        public int CellIndex { get; set; }

        /// <summary>
        /// Leaves every property at its default: zero for the ints and null for the strings.
        /// </summary>
        public WorkCellEntity()
        {
        }

        public WorkCellEntity(EXCELWorkCell workCell)
        {
            EntityPropHelper<WorkCellEntity, EXCELWorkCell>.CopyProp(workCell, this, GetColumnMap());
        }

        public EXCELWorkCell ToOrm()
        {
            EXCELWorkCell workCell = new EXCELWorkCell();
            EntityPropHelper<WorkCellEntity, EXCELWorkCell>.CopyProp(this, workCell, GetColumnMap());
            return workCell;
        }

        /// <summary>
        /// Returns a new dictionary on each call; the keys are property names and the values are
        /// the lowercase column names of the table.
        /// </summary>
        public static Dictionary<string, string> GetColumnMap()
        {
            return new Dictionary<string, string>()
            {
                { "Id", "id" },
                { "DisplayName", "displayname" },
                { "PropName", "propname" },
                { "WorkSheetId", "worksheetid" },
                { "WorkSheetName", "worksheetname" },
                { "WorkBookId", "workbookid" },
                { "WorkBookName", "workbookname" },
                { "DataType", "datatype" },
                { "IsEnum", "isenum" },
                { "EnumClass", "enumclass" },
                { "CellIndex", "cellindex" },
            };
        }

        /// <summary>
        /// Falls back to the given name when it is not mapped, so "CellIndex" becomes "cellindex",
        /// but any unmapped name is returned as it is.
        /// </summary>
        public static string GetColumnName(string name)
        {
            Dictionary<string, string> map = GetColumnMap();
            return map.ContainsKey(name) ? map[name] : name;
        }

        public static string GetTableName()
        {
            return "[dbo].[EXCELWorkCell]";
        }
    }
}
