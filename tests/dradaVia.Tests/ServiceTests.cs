/*
 * Integration tests that run the three services against the database, saving workbooks, sheets and
 * cells and reading them back. Every test creates its own rows with GUID-based names, so tests
 * need no cleanup and can share stored data. The helpers save one row, assert a count of 1, then
 * query the row back by a unique field, because Save returns only a row count and not the new id.
 * The tests cover copied names, ordering, query conditions, and the messages for validation
 * errors, missing rows and unknown properties.
 */
using dradaVia.EXCEL.Entity;
using dradaVia.EXCEL.Service;
using dradaVia.Properties;
using tallaViaCommon.Common.Entity;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace dradaVia.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each name is unique and the
        /// helpers' Single() queries match only the row just saved.
        /// </summary>
        private static string NewName(string prefix)
        {
            return prefix + " " + Guid.NewGuid().ToString("N");
        }

        private static WorkBookEntity SaveWorkBook(string name, string remark = null)
        {
            // Save returns the number of rows written, so 1 means one insert; a failure would
            // return -1.
            Assert.Equal(1, WorkBookService.GetInstance().Save(new WorkBookEntity { Name = name, Remark = remark, HeadStartLine = 1, DataStartLine = 2 }, out string msg));
            // Reading the row back by its unique name gives its new Id and any fields the service
            // filled in.
            return WorkBookService.GetInstance().QueryByParam(new QueryParam { { "Name", name } }, out msg).Single();
        }

        private static WorkSheetEntity SaveWorkSheet(int workBookId, int sheetIndex)
        {
            string name = NewName("Sheet");
            Assert.Equal(1, WorkSheetService.GetInstance().Save(new WorkSheetEntity { Name = name, WorkBookId = workBookId, SheetIndex = sheetIndex }, out string msg));
            // The row read back carries the WorkBookName that the service copied from the
            // workbook.
            return WorkSheetService.GetInstance().QueryByParam(new QueryParam { { "Name", name } }, out msg).Single();
        }

        private static WorkCellEntity SaveWorkCell(int workSheetId, int cellIndex)
        {
            string propName = NewName("Prop");
            Assert.Equal(1, WorkCellService.GetInstance().Save(new WorkCellEntity { PropName = propName, WorkSheetId = workSheetId, CellIndex = cellIndex }, out string msg));
            // PropName serves as the unique lookup key because these cells are saved with no name.
            return WorkCellService.GetInstance().QueryByParam(new QueryParam { { "PropName", propName } }, out msg).Single();
        }

        [Fact]
        public void SaveWorkBookStoresIt()
        {
            string name = NewName("Book");
            WorkBookEntity workBook = SaveWorkBook(name, "remark");
            Assert.Equal(name, workBook.Name);
            Assert.Equal("remark", workBook.Remark);
            Assert.Equal(2, workBook.DataStartLine);
        }

        [Fact]
        public void UpdateWorkBookStoresTheChange()
        {
            WorkBookEntity workBook = SaveWorkBook(NewName("Book"));
            workBook.ServerFileName = "out.xlsx";
            // A successful update of one row returns 1 and leaves msg empty, because Run clears it
            // before the call.
            Assert.Equal(1, WorkBookService.GetInstance().Update(workBook, out string msg));
            Assert.Equal("", msg);
            Assert.Equal("out.xlsx", WorkBookService.GetInstance().QueryByParam(new QueryParam { { "Id", workBook.Id } }, out msg).Single().ServerFileName);
        }

        [Fact]
        public void QueryWorkBooksLoadsSheetsAndCellsInOrder()
        {
            // The tag goes into both workbooks' Remark, so a query by Remark returns exactly these
            // two workbooks.
            string tag = NewName("Tag");
            WorkBookEntity first = SaveWorkBook(NewName("Book"), tag);
            WorkBookEntity second = SaveWorkBook(NewName("Book"), tag);
            // Sheets are saved with indexes 2, 0, 1, so their ids rise in that order. The expected
            // order sheetIds[1], sheetIds[2], sheetIds[0] is indexes 0, 1, 2, which shows that
            // sheets are listed by SheetIndex and not by id.
            int[] sheetIds = new[] { 2, 0, 1 }.Select(index => SaveWorkSheet(first.Id, index).Id).ToArray();
            int otherSheetId = SaveWorkSheet(second.Id, 0).Id;
            // Both cells go on sheetIds[1], the index-0 sheet that becomes WorkSheets[0]. Their
            // indexes 1, 0 are expected back as cellIds[1], cellIds[0], which is CellIndex order.
            int[] cellIds = new[] { 1, 0 }.Select(index => SaveWorkCell(sheetIds[1], index).Id).ToArray();
            int otherCellId = SaveWorkCell(otherSheetId, 0).Id;

            // The result is sorted by Id here because the query's own order is not what this test
            // checks.
            var workBooks = WorkBookService.GetInstance().QueryByParam(new QueryParam { { "Remark", tag } }, out string msg).OrderBy(x => x.Id).ToList();

            Assert.Equal(new[] { first.Id, second.Id }, workBooks.Select(x => x.Id));
            Assert.Equal(new[] { sheetIds[1], sheetIds[2], sheetIds[0] }, workBooks[0].WorkSheets.Select(x => x.Id));
            Assert.Equal(new[] { cellIds[1], cellIds[0] }, workBooks[0].WorkSheets[0].WorkCells.Select(x => x.Id));
            // WorkSheets[1] is the index-1 sheet, which has no cells.
            Assert.Empty(workBooks[0].WorkSheets[1].WorkCells);
            // The second workbook must get only its own sheet and cell, so loading children is
            // keyed by the parent.
            Assert.Equal(otherSheetId, workBooks[1].WorkSheets.Single().Id);
            Assert.Equal(otherCellId, workBooks[1].WorkSheets.Single().WorkCells.Single().Id);
        }

        [Fact]
        public void SaveWorkSheetTakesTheWorkBookName()
        {
            WorkBookEntity workBook = SaveWorkBook(NewName("Book"));
            Assert.Equal(workBook.Name, SaveWorkSheet(workBook.Id, 0).WorkBookName);
        }

        [Fact]
        public void UpdateWorkSheetTakesTheNewWorkBookName()
        {
            WorkSheetEntity workSheet = SaveWorkSheet(SaveWorkBook(NewName("Book")).Id, 0);
            WorkBookEntity other = SaveWorkBook(NewName("Book"));
            // Moving the sheet to another workbook must also replace the workbook name copied into
            // it.
            workSheet.WorkBookId = other.Id;
            Assert.Equal(1, WorkSheetService.GetInstance().Update(workSheet, out string msg));
            Assert.Equal(other.Name, WorkSheetService.GetInstance().QueryByParam(new QueryParam { { "Id", workSheet.Id } }, out msg).Single().WorkBookName);
        }

        [Fact]
        public void SaveWorkCellTakesTheSheetAndWorkBook()
        {
            WorkBookEntity workBook = SaveWorkBook(NewName("Book"));
            WorkSheetEntity workSheet = SaveWorkSheet(workBook.Id, 0);
            WorkCellEntity workCell = SaveWorkCell(workSheet.Id, 0);
            // The saved cell takes its sheet's name, and its workbook's name and id through that
            // sheet.
            Assert.Equal(workSheet.Name, workCell.WorkSheetName);
            Assert.Equal(workBook.Name, workCell.WorkBookName);
            Assert.Equal(workBook.Id, workCell.WorkBookId);
        }

        [Fact]
        public void UpdateWorkCellTakesTheNewSheetAndWorkBook()
        {
            WorkCellEntity workCell = SaveWorkCell(SaveWorkSheet(SaveWorkBook(NewName("Book")).Id, 0).Id, 0);
            WorkBookEntity other = SaveWorkBook(NewName("Book"));
            WorkSheetEntity otherSheet = SaveWorkSheet(other.Id, 0);
            workCell.WorkSheetId = otherSheet.Id;
            Assert.Equal(1, WorkCellService.GetInstance().Update(workCell, out string msg));
            WorkCellEntity stored = WorkCellService.GetInstance().QueryByParam(new QueryParam { { "Id", workCell.Id } }, out msg).Single();
            Assert.Equal(otherSheet.Name, stored.WorkSheetName);
            Assert.Equal(other.Name, stored.WorkBookName);
            Assert.Equal(other.Id, stored.WorkBookId);
        }

        [Fact]
        public void QuerySheetsAndCellsByCondition()
        {
            WorkBookEntity workBook = SaveWorkBook(NewName("Book"));
            WorkSheetEntity workSheet = SaveWorkSheet(workBook.Id, 0);
            WorkSheetEntity otherSheet = SaveWorkSheet(workBook.Id, 1);
            WorkCellEntity workCell = SaveWorkCell(workSheet.Id, 0);
            SaveWorkCell(otherSheet.Id, 0);

            // Both conditions must hold (they are joined with AND), so only the index-1 sheet of
            // this workbook matches.
            var workSheets = WorkSheetService.GetInstance().QueryByParam(new QueryParam { { "WorkBookId", workBook.Id }, { "SheetIndex", 1 } }, out string msg);
            Assert.Equal(otherSheet.Id, workSheets.Single().Id);
            var workCells = WorkCellService.GetInstance().QueryByParam(new QueryParam { { "WorkSheetId", workSheet.Id } }, out msg);
            Assert.Equal(workCell.Id, workCells.Single().Id);
        }

        [Fact]
        public void SaveRefusedByValidationReturnsItsMessages()
        {
            // A missing name and a 501-character remark (the limit is 500) fail together, so msg
            // holds the first message followed by the ", " separator.
            Assert.Equal(-1, WorkBookService.GetInstance().Save(new WorkBookEntity { Remark = new string('x', 501) }, out string msg));
            Assert.Contains("The name field is required., ", msg);
            Assert.Contains("remark", msg);
            // Update is validated too; with a single error, msg has no separator.
            Assert.Equal(-1, WorkSheetService.GetInstance().Update(new WorkSheetEntity { Id = 1 }, out msg));
            Assert.Equal("The name field is required.", msg);
            // 101 characters exceeds the 100-character limit on displayname.
            Assert.Equal(-1, WorkCellService.GetInstance().Save(new WorkCellEntity { DisplayName = new string('x', 101) }, out msg));
            Assert.Contains("displayname", msg);
        }

        [Fact]
        public void UpdateOfAMissingIdReturnsTheConcurrencyMessage()
        {
            // This is the message of the concurrency exception raised when an update changes no
            // rows; only its start is checked.
            string expected = "Store update, insert, or delete statement affected an unexpected number of rows (0).";
            // No stored row has id int.MaxValue, so the update affects zero rows.
            Assert.Equal(-1, WorkBookService.GetInstance().Update(new WorkBookEntity { Id = int.MaxValue, Name = "x" }, out string msg));
            Assert.StartsWith(expected, msg);
            Assert.Equal(-1, WorkSheetService.GetInstance().Update(new WorkSheetEntity { Id = int.MaxValue, Name = "x", WorkBookId = SaveWorkBook(NewName("Book")).Id }, out msg));
            Assert.StartsWith(expected, msg);
            Assert.Equal(-1, WorkCellService.GetInstance().Update(new WorkCellEntity { Id = int.MaxValue }, out msg));
            Assert.StartsWith(expected, msg);
        }

        [Fact]
        public void SaveUnderAMissingParentFails()
        {
            // A missing parent fails on the database side, and Run reports that failure through
            // the HResult branch as the DB_CONCURRENCY_ERROR name.
            Assert.Equal(-1, WorkSheetService.GetInstance().Save(new WorkSheetEntity { Name = "x", WorkBookId = int.MaxValue }, out string msg));
            Assert.Equal("DB_CONCURRENCY_ERROR", msg);
            Assert.Equal(-1, WorkCellService.GetInstance().Save(new WorkCellEntity { WorkSheetId = int.MaxValue }, out msg));
            Assert.Equal("DB_CONCURRENCY_ERROR", msg);
        }

        [Fact]
        public void QueryOfAnUnknownPropertyIsLogged()
        {
            // The GUID makes the property name unknown and unique, so it can be found both in msg
            // and in the log.
            string property = "Missing" + Guid.NewGuid().ToString("N");
            // A failed query returns an empty list, and msg names the unknown property.
            Assert.Empty(WorkBookService.GetInstance().QueryByParam(new QueryParam { { property, 1 } }, out string msg));
            Assert.Contains(property, msg);
            Assert.Empty(WorkSheetService.GetInstance().QueryByParam(new QueryParam { { property, 1 } }, out msg));
            Assert.Contains(property, msg);
            // Run writes the class name, then the method name, then msg to the day's log file, so
            // at least one log file must contain this line.
            Assert.Contains(Directory.GetFiles(Resources.LogDir), file => File.ReadAllText(file).Contains("WorkSheetService.QueryByParam: " + msg));
        }
    }
}
