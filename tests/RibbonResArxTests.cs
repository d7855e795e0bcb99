/*
 * Tests the plug-in against the static help menu. An Idle with an empty menu must leave that menu
 * empty. The private placing step must put the submenu just above the last separator, with a new
 * line separator above it, or append a separator and the submenu when the menu has no separator.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.RasterDesign.RibbonRes;
using Autodesk.Windows;
using Xunit;

public class RibbonResArxTests
{
    static RibbonItemCollection HelpMenu(params RibbonItem[] items)
    {
        var helpMenu = ((RibbonListButton)ComponentManager.HelpButton).Items;
        // The menu is static, so it is cleared first to keep earlier tests from leaking into this
        // one.
        helpMenu.Clear();
        foreach (var item in items)
            helpMenu.Add(item);
        return helpMenu;
    }

    [Fact]
    public void IdleWithAnEmptyHelpMenuLeavesItAsItWas()
    {
        var helpMenu = HelpMenu();
        var type = typeof(RDCommand).Assembly.GetTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
        var app = (IExtensionApplication)Activator.CreateInstance(type, true);
        app.Initialize();

        Application.RaiseIdle();

        Assert.Empty(helpMenu);
    }

    // LoadHelpMenu can't run under Mono (it calls WPF), so its placing step is called directly.
    static void AddMenuItemToAppFrame(RibbonMenuItem itemRoot)
    {
        var type = typeof(RDCommand).Assembly.GetType("Autodesk.RasterDesign.RibbonRes.RDHelpMenu");
        // The method is a non-public instance method, so it is found by BindingFlags and run on a
        // fresh instance.
        type.GetMethod("AddMenuItemToAppFrame", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(Activator.CreateInstance(type), new object[] { itemRoot });
    }

    [Fact]
    public void TheSubmenuGoesAboveTheLastSeparatorOrAtTheEndWithoutOne()
    {
        var separator = new RibbonSeparator();
        var helpMenu = HelpMenu(new RibbonMenuItem(), new RibbonSeparator(), new RibbonMenuItem(), separator, new RibbonMenuItem());
        var root = new RibbonMenuItem();
        AddMenuItemToAppFrame(root);
        // Five items plus a new separator and the root make 7. The new separator takes index 3 and
        // the root index 4, which pushes the old last separator to 5.
        Assert.Equal(7, helpMenu.Count);
        Assert.Equal(RibbonSeparatorStyle.Line, Assert.IsType<RibbonSeparator>(helpMenu[3]).SeparatorStyle);
        Assert.Same(root, helpMenu[4]);
        Assert.Same(separator, helpMenu[5]);

        helpMenu = HelpMenu(new RibbonMenuItem(), new RibbonMenuItem());
        AddMenuItemToAppFrame(root);
        // Two items plus an appended separator and the root make 4.
        Assert.Equal(4, helpMenu.Count);
        Assert.IsType<RibbonSeparator>(helpMenu[2]);
        Assert.Same(root, helpMenu[3]);
    }
}
