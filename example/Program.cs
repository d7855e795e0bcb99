// Example host: plays the host program's part through the stand-in in stubs/, so that the plug-in
// is loaded, idled and clicked as the host does it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

/// <summary>
/// Loads RibbonRes.dll from the program's own directory, creates the first type in it that
/// implements IExtensionApplication and calls Initialize, then acts as the host around it. Idle is
/// raised twice: once while the help menu is still empty, and once after the host's own items are
/// added. The menu is printed after each Idle. The help menu is shared with the plug-in through the
/// static ComponentManager.HelpButton, so anything the plug-in adds is visible here. Finally every
/// command handler in the menu tree is run, the active document's command line is printed, and
/// Terminate is called.
/// </summary>
static class Program
{
    static void Main()
    {
        var plugIn = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RibbonRes.dll"));
        // First throws if no type matches, so a DLL without an extension application stops the run
        // here.
        var type = plugIn.GetTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
        // Passing true lets a non-public parameterless constructor be used.
        var app = (IExtensionApplication)Activator.CreateInstance(type, true);
        app.Initialize();
        Console.WriteLine("Loaded " + type.FullName + " and called Initialize");

        // This is the same collection the plug-in reads, so items added below are what its next
        // Idle handler sees.
        var helpMenu = ((RibbonListButton)ComponentManager.HelpButton).Items;
        Idle("Idle, the help menu still empty");
        Print(helpMenu, "  ");

        helpMenu.Add(new RibbonMenuItem { Text = "Help" });
        helpMenu.Add(new RibbonMenuItem { Text = "Tutorials" });
        helpMenu.Add(new RibbonSeparator());
        helpMenu.Add(new RibbonMenuItem { Text = "About the Host" });
        // The menu now holds three items and a separator, the shape in which the plug-in has
        // something to place its items against.
        Idle("Idle, the help menu filled by the host");
        Print(helpMenu, "  ");

        Console.WriteLine("Clicking each item with a command handler");
        Click(helpMenu);
        Console.WriteLine("The command line: \"" + Application.DocumentManager.MdiActiveDocument.CommandLine + "\"");
        app.Terminate();
        Console.WriteLine("Called Terminate");
    }

    static void Idle(string what)
    {
        Console.WriteLine(what + "; the help menu:");
        // A failure in the plug-in's handler is reported rather than thrown, so printing and
        // clicking still run.
        try
        {
            Application.RaiseIdle();
        }
        catch (System.Exception e)
        {
            Console.WriteLine("  The plug-in failed on Idle: " + e.GetType().FullName + ": " + e.Message);
        }
    }

    static void Print(RibbonItemCollection items, string indent)
    {
        if (items.Count == 0)
            Console.WriteLine(indent + "(empty)");
        foreach (var item in items)
        {
            // Separators, and any other non-menu item, print as a dashed line.
            var menuItem = item as RibbonMenuItem;
            if (menuItem == null)
            {
                Console.WriteLine(indent + "----");
                continue;
            }
            Console.WriteLine(indent + menuItem.Text + "  [image: " + (menuItem.Image != null ? "set" : "none")
                + ", help source: " + (menuItem.HelpSource?.ToString() ?? "none")
                + ", command: " + (menuItem.CommandHandler?.GetType().Name ?? "none") + "]");
            // Menu items can hold their own items, so submenus print one indent level deeper.
            if (menuItem.Items.Count > 0)
                Print(menuItem.Items, indent + "  ");
        }
    }

    static void Click(RibbonItemCollection items)
    {
        // OfType skips separators; the walk is depth-first, so a parent's handler runs before
        // those of its children.
        foreach (var menuItem in items.OfType<RibbonMenuItem>())
        {
            if (menuItem.CommandHandler != null)
            {
                Console.WriteLine("  " + menuItem.Text);
                menuItem.CommandHandler.Execute(null);
            }
            Click(menuItem.Items);
        }
    }
}
