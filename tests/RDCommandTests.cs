/*
 * Checks that RDCommand.Execute sends its macro to the active document's command line unchanged,
 * sends nothing visible for an empty macro, and does not throw when no drawing is open.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.RasterDesign.RibbonRes;
using Xunit;

public class RDCommandTests
{
    [Fact]
    public void ExecuteSendsTheMacroAsGivenAndAnEmptyMacroNothing()
    {
        var doc = new Document();
        // The active document is static and shared, so each test sets its own.
        Application.DocumentManager.MdiActiveDocument = doc;

        new RDCommand("").Execute(null);
        Assert.Equal("", doc.CommandLine);

        new RDCommand("_IABOUT ").Execute(null);
        Assert.Equal("_IABOUT ", doc.CommandLine);
    }

    [Fact]
    public void ExecuteWithNoDrawingOpenDoesNotThrow()
    {
        Application.DocumentManager.MdiActiveDocument = null;
        Assert.Null(Record.Exception(() => new RDCommand("_IABOUT ").Execute(null)));
    }
}
