// Plain stand-in of the host CAD program's .NET API, which can't be had here: only the members that
// RibbonResArx.cs calls, plus the host's own part (raising Idle, reading the command line). It holds
// no WPF type, so it loads under Mono.
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static event EventHandler Idle;

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        // The host's part: its message loop raises Idle whenever it has nothing else to do.
        public static void RaiseIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; } = new Document();
    }

    public class Document
    {
        // The host's part: everything sent to this drawing, in order, as its command line shows it.
        public string CommandLine { get; private set; } = "";

        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            CommandLine += command;
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        // A setting: the product's key under HKEY_LOCAL_MACHINE.
        public string RegistryProductRootKey { get; set; } = @"Software\Host\Product";
    }
}

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        // The host fills this help menu later, once its frame is up.
        public static RibbonItem HelpButton { get; } = new RibbonListButton();
    }

    public class RibbonItem
    {
    }

    public class RibbonItemCollection : Collection<RibbonItem>
    {
    }

    public class RibbonListButton : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonMenuItem : RibbonListButton
    {
        public string Text { get; set; }
        public object ToolTip { get; set; }
        // The plug-in's bitmap, kept as an object so that no WPF type is needed here.
        public object Image { get; set; }
        public object LargeImage { get; set; }
        public Uri HelpSource { get; set; }
        public ICommand CommandHandler { get; set; }
    }

    public enum RibbonSeparatorStyle
    {
        Line
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparatorStyle SeparatorStyle { get; set; }
    }
}
