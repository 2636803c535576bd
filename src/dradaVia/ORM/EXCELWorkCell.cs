/*
 * Entity Framework row for the EXCELWorkCell table, linked to its sheet by worksheetid. The tests
 * expect the sheet name, workbook name and workbook id stored here to be filled from that sheet on
 * save and update.
 */
namespace dradaVia.ORM
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("EXCELWorkCell")]
    public partial class EXCELWorkCell
    {
        public int id { get; set; }

        /// <summary>
        /// A value longer than 100 characters fails validation.
        /// </summary>
        [StringLength(100)]
        public string displayname { get; set; }

        [StringLength(100)]
        public string propname { get; set; }

        public int worksheetid { get; set; }

        [StringLength(100)]
        public string worksheetname { get; set; }

        public int workbookid { get; set; }

        [StringLength(100)]
        public string workbookname { get; set; }

        public int datatype { get; set; }

        public int isenum { get; set; }

        [StringLength(200)]
        public string enumclass { get; set; }

        public int cellindex { get; set; }

        public virtual EXCELWorkSheet EXCELWorkSheet { get; set; }
    }
}
