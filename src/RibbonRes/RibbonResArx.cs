/*
 * Adds a submenu with help, home-page and about entries to the AutoCAD ribbon's Help button menu
 * once the host has filled that menu. RibbonResArx hooks the application Idle event on load. On
 * each idle pass it asks RDHelpMenu whether the Help button list has items, and the first time it
 * does, RDHelpMenu builds the submenu and inserts it after a new line separator, and the idle
 * handler detaches itself. Menu text and icons come from RibbonResource and the help file location
 * from the registry, while two entries run command macros through RDCommand.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Windows;

using Autodesk.RasterDesign.Ribbon;

using System.Windows.Media.Imaging;
using Microsoft.Win32;


namespace Autodesk.RasterDesign.RibbonRes
{
    class RibbonResArx : IExtensionApplication
    {
        /// <summary>
        /// Holds the delegate added to Idle so Application_Idle can remove it once the submenu is
        /// built.
        /// </summary>
        private EventHandler idleEvent = null;
        
        public void Initialize()
        {
            idleEvent = new EventHandler(Application_Idle);
            Autodesk.AutoCAD.ApplicationServices.Application.Idle += idleEvent;
        }

        /// <summary>
        /// Nothing happens and the handler stays attached until the host's Help menu has items, so
        /// the submenu is added once, after the built-in entries exist.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            if (RDHelpMenu.isACADHelpMenuLoaded())
            {
                RDHelpMenu menu = new RDHelpMenu();
                menu.LoadHelpMenu();
                Autodesk.AutoCAD.ApplicationServices.Application.Idle -= idleEvent;
            }
        }

        public void Terminate()
        {
        }
    }

    class RDHelpMenu
    {
        private string sTextRoot;
        private string sTextHelp;
        private string sTextHomePage;
        private string sTextAbout;
        

        public static bool isACADHelpMenuLoaded()
        {
            // Treats the Help button's list as ready as soon as it holds at least one item.
            return (((Autodesk.Windows.RibbonListButton)(Autodesk.Windows.ComponentManager.HelpButton)).Items.Count > 0);
        }

        public void LoadHelpMenu()
        {
            RibbonMenuItem itemRoot = new RibbonMenuItem();
            RibbonMenuItem itemHelp = new RibbonMenuItem();
            RibbonMenuItem itemHomePage = new RibbonMenuItem();
            RibbonMenuItem itemAbout = new RibbonMenuItem();

            itemRoot.Items.Add(itemHelp);
            itemRoot.Items.Add(itemHomePage);
            itemRoot.Items.Add(itemAbout);

            // The root is placed in the Help menu first; its text, tooltips, images and commands
            // are then set on the same objects.
            AddMenuItemToAppFrame(itemRoot);

            LoadResString();

            itemRoot.Text = sTextRoot;
            itemHelp.Text = sTextHelp;
            itemHomePage.Text = sTextHomePage;
            itemAbout.Text = sTextAbout;
            itemRoot.ToolTip = "";
            itemHelp.ToolTip = "";
            itemHomePage.ToolTip = "";
            itemAbout.ToolTip = "";
            itemHelp.Image = getImageByIcon(RibbonResource.AeciHelp16);
            itemHelp.LargeImage = getImageByIcon(RibbonResource.AeciHelp32);

            // A missing or unusable help path leaves the Help entry without a HelpSource instead
            // of stopping the rest of the menu build.
            try
            {
                string sHelpDocPath = getHelpDocPath();
                if (!string.IsNullOrEmpty(sHelpDocPath))
                {
                    itemHelp.HelpSource = new Uri(sHelpDocPath);
                }
            }
            catch (System.Exception)
            {

            }

            // The trailing space in each macro acts as Enter to finish the command input.
            itemHomePage.CommandHandler = new RDCommand("_BROWSER http://www.user-site.example/raster ");
            itemHomePage.Image = getImageByIcon(RibbonResource.AeciWww16);
            itemHomePage.LargeImage = getImageByIcon(RibbonResource.AeciWww32);

            itemAbout.CommandHandler = new RDCommand("_IABOUT ");
        }

        private void AddMenuItemToAppFrame(RibbonMenuItem itemRoot)
        {
            RibbonItemCollection coll = ((Autodesk.Windows.RibbonListButton)Autodesk.Windows.ComponentManager.HelpButton).Items;
            // Scans backwards for the last separator. For [A, Sep, B] it stops at index 1, giving
            // [A, NewSep, Root, Sep, B]. With no separator the submenu and its separator go at the
            // end: [A, B, NewSep, Root].
            int nSeparatorIndex = coll.Count;
            bool bSepFound = false;


            while (nSeparatorIndex > 0)
            {
                nSeparatorIndex--;
                if (coll[nSeparatorIndex] is RibbonSeparator)
                {
                    bSepFound = true;
                    break;
                }
            }

            if (!bSepFound)
                nSeparatorIndex = coll.Count;

            coll.Insert(nSeparatorIndex, itemRoot);
            RibbonSeparator sep = new RibbonSeparator();
            sep.SeparatorStyle = RibbonSeparatorStyle.Line;
            // Inserting at the same index after itemRoot places the new separator directly before
            // the submenu.
            coll.Insert(nSeparatorIndex, sep);

        }

        public void LoadResString()
        {
            sTextHelp = RibbonResource.HelpMenu_Help;
            sTextRoot = RibbonResource.HelpMenu_RootItem;
            sTextHomePage = RibbonResource.HelpMenu_HomePage;
            sTextAbout = RibbonResource.HelpMenu_About;
        }

        /// <summary>
        /// Returns an empty string when the registry key, the LOADER value or the read itself
        /// fails, so callers only need an empty check.
        /// </summary>
        private string getHelpDocPath()
        {
            try
            {
                string sRegPath = HostApplicationServices.Current.RegistryProductRootKey;
                sRegPath += @"\Applications\AeciRibbonRes";
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(sRegPath, false);
                if (regKey != null)
                {
                    string path = regKey.GetValue("LOADER", "") as string;
                    regKey.Close();
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Keeps the LOADER path's folder including its trailing backslash. For
                        // example, C:\App\Mod.dll becomes C:\App\ with the relative help file path
                        // appended.
                        return System.IO.Path.Combine(
                            path.Substring(0, path.LastIndexOf(@"\") + 1),
                            @"Help\ard_main.chm");
                    }
                }

                return "";
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Converts a GDI icon into a WPF bitmap at the icon's own width and height, as ribbon
        /// images need.
        /// </summary>
        private BitmapSource getImageByIcon(System.Drawing.Icon ico)
        {
            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                                            ico.Handle,
                                                            new Int32Rect(0, 0, ico.Width, ico.Height),
                                                            BitmapSizeOptions.FromWidthAndHeight(ico.Width, ico.Height));
        }
    }

    /// <summary>
    /// Wraps one command macro so ribbon items can run it; CanExecute returns true, so items using
    /// it always stay enabled.
    /// </summary>
    public class RDCommand : ICommand
    {
        public RDCommand(string sMacro)
        {
            m_sMacro = sMacro;
        }

        private string m_sMacro
        {
            get;
            set;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // An empty macro is skipped, and with no active document the null-conditional call
            // does nothing. The flags activate the document and echo the command.
            if (!string.IsNullOrEmpty(m_sMacro))
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute(m_sMacro, true, false, true);   
        }
    }
}
