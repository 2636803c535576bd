/*
 * Builds an export layout end to end through the three singleton services. It saves a workbook
 * under a unique name, reads it back to get its id, saves two sheets with two cells on each,
 * renames one cell and prints the stored tree. Each child save needs its parent's id, so every
 * save is followed by a query before children are added. The last query reloads the workbook, so
 * its sheets, cells and the names copied into them are read from the database.
 */
using dradaVia.EXCEL.Entity;
using dradaVia.EXCEL.Service;
using tallaViaCommon.Common.Entity;
using System;
using System.Linq;

// Stores an order export layout through the services, as a caller does, and prints it back.
string msg;
// The random eight-character suffix keeps the name unique, so Single() on the next query matches
// only this run's workbook.
string name = "Orders " + Guid.NewGuid().ToString("N").Substring(0, 8);
WorkBookService.GetInstance().Save(new WorkBookEntity { Name = name, ServerPath = "exports", ServerFileName = "orders.xlsx", HeadStartLine = 1, DataStartLine = 2 }, out msg);
WorkBookEntity workBook = WorkBookService.GetInstance().QueryByParam(new QueryParam { { "Name", name } }, out msg).Single();

// The sheets are saved with index 1 before index 0; the listing follows SheetIndex, not the order
// of saving.
WorkSheetService.GetInstance().Save(new WorkSheetEntity { Name = "Lines", WorkBookId = workBook.Id, ClassName = "OrderLine", SheetIndex = 1 }, out msg);
WorkSheetService.GetInstance().Save(new WorkSheetEntity { Name = "Orders", WorkBookId = workBook.Id, ClassName = "Order", SheetIndex = 0 }, out msg);
foreach (WorkSheetEntity sheet in WorkSheetService.GetInstance().QueryByParam(new QueryParam { { "WorkBookId", workBook.Id } }, out msg))
{
    WorkCellService.GetInstance().Save(new WorkCellEntity { WorkSheetId = sheet.Id, DisplayName = "Amount", PropName = "Amount", CellIndex = 1 }, out msg);
    WorkCellService.GetInstance().Save(new WorkCellEntity { WorkSheetId = sheet.Id, DisplayName = "No", PropName = "No", CellIndex = 0 }, out msg);
}
// Both sheets have a "No" cell, so this condition matches two rows and First() takes one of them.
WorkCellEntity cell = WorkCellService.GetInstance().QueryByParam(new QueryParam { { "WorkBookId", workBook.Id }, { "PropName", "No" } }, out msg).First();
cell.DisplayName = "Number";
Console.WriteLine("Updated cells: " + WorkCellService.GetInstance().Update(cell, out msg));

foreach (WorkBookEntity book in WorkBookService.GetInstance().QueryByParam(new QueryParam { { "Id", workBook.Id } }, out msg))
{
    Console.WriteLine($"Workbook {book.Id} {book.Name}: {book.ServerPath}/{book.ServerFileName}");
    foreach (WorkSheetEntity sheet in book.WorkSheets)
    {
        Console.WriteLine($"  Sheet {sheet.SheetIndex} {sheet.Name} ({sheet.ClassName}) of {sheet.WorkBookName}");
        foreach (WorkCellEntity c in sheet.WorkCells)
        {
            Console.WriteLine($"    Cell {c.CellIndex} {c.DisplayName} -> {c.PropName} of {c.WorkSheetName}, {c.WorkBookName} (workbook {c.WorkBookId})");
        }
    }
}

// A sheet needs a name: the service refuses it and says why.
Console.WriteLine("Saving a sheet with no name: " + WorkSheetService.GetInstance().Save(new WorkSheetEntity { WorkBookId = workBook.Id }, out msg) + ", " + msg);
