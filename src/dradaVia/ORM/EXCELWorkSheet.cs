/*
 * Entity Framework row for the EXCELWorkSheet table: a required name, the owning workbook's id and
 * a copy of its name, and sheetindex, by which a workbook's sheets are listed.
 */
namespace dradaVia.ORM
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("EXCELWorkSheet")]
    public partial class EXCELWorkSheet
    {
        public EXCELWorkSheet()
        {
            // Starts every new row with an empty, non-null cell collection.
            EXCELWorkCells = new HashSet<EXCELWorkCell>();
        }

        public int id { get; set; }

        [Required]
        [StringLength(100)]
        public string name { get; set; }

        /// <summary>
        /// Must name an existing workbook; the tests expect a save under a missing one to fail.
        /// </summary>
        public int workbookid { get; set; }

        [StringLength(100)]
        public string workbookname { get; set; }

        [StringLength(200)]
        public string classname { get; set; }

        public int headstartline { get; set; }

        public int datastartline { get; set; }

        public int sheetindex { get; set; }

        public virtual EXCELWorkBook EXCELWorkBook { get; set; }

        public virtual ICollection<EXCELWorkCell> EXCELWorkCells { get; set; }
    }
}
