/*
 * Entity Framework row for the EXCELWorkBook table. Its attributes are checked when changes are
 * saved, and the service reports any breach as the field's validation message, for example "The
 * name field is required.".
 */
namespace dradaVia.ORM
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("EXCELWorkBook")]
    public partial class EXCELWorkBook
    {
        public EXCELWorkBook()
        {
            // Starts every new row with an empty, non-null sheet collection.
            EXCELWorkSheets = new HashSet<EXCELWorkSheet>();
        }

        public int id { get; set; }

        [Required]
        [StringLength(100)]
        public string name { get; set; }

        [StringLength(500)]
        public string remark { get; set; }

        [StringLength(500)]
        public string templatepath { get; set; }

        public int needtemplate { get; set; }

        [StringLength(500)]
        public string serverpath { get; set; }

        [StringLength(200)]
        public string serverfilename { get; set; }

        public int headstartline { get; set; }

        public int datastartline { get; set; }

        public virtual ICollection<EXCELWorkSheet> EXCELWorkSheets { get; set; }
    }
}
