/*
 * Entity Framework context over the workbook, worksheet and cell tables, using the connection
 * string named DbModelExcel. Each sheet must belong to a workbook and each cell to a sheet.
 */
namespace dradaVia.ORM
{
    using System.Data.Entity;

    public class DbModelExcel : DbContext
    {
        public DbModelExcel()
            : base("name=DbModelExcel")
        {
        }

        public virtual DbSet<EXCELWorkBook> EXCELWorkBooks { get; set; }
        public virtual DbSet<EXCELWorkCell> EXCELWorkCells { get; set; }
        public virtual DbSet<EXCELWorkSheet> EXCELWorkSheets { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Cascade delete is off, so a workbook or sheet that still has children cannot be
            // deleted until its children are removed.
            modelBuilder.Entity<EXCELWorkBook>()
                .HasMany(e => e.EXCELWorkSheets)
                .WithRequired(e => e.EXCELWorkBook)
                .HasForeignKey(e => e.workbookid)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<EXCELWorkSheet>()
                .HasMany(e => e.EXCELWorkCells)
                .WithRequired(e => e.EXCELWorkSheet)
                .HasForeignKey(e => e.worksheetid)
                .WillCascadeOnDelete(false);
        }
    }
}
