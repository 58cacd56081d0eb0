/*
 * Tests the application object: Initialize must create all eight component interfaces, Dispose
 * must clear them, SetDiscType must reach the contents model, and the DRP common path comes from a
 * registry value or else from a folder beside the program.
 */
using System;
using System.IO;
using Bravenia.Model;
using Microsoft.Win32;
using Xunit;

namespace Bravenia.Tests
{
    public class BraveniaAppTests
    {
        /// <summary>
        /// Gathers the eight component getters in one fixed order, so one comparison checks them
        /// all.
        /// </summary>
        private static object[] Components(Bravenia.Logic.BraveniaApp.BraveniaApp app)
        {
            return new object[]
            {
                app.GetASProxyInterface(), app.GetDiscEditorInterface(), app.GetDiscPreviewInterface(), app.GetDiscExporterInterface(),
                app.GetContentsEditorInterface(), app.GetProjectManagerInterface(), app.GetUndoRedoInterface(), app.GetMidFileMngWrapperInterface()
            };
        }

        [Fact]
        public void InitializeJoinsTheComponentsAndSetDiscTypeReachesTheContentsModel()
        {
            using (Bravenia.Logic.BraveniaApp.BraveniaApp app = new Bravenia.Logic.BraveniaApp.BraveniaApp())
            {
                app.Initialize();
                Assert.True(app.IsInitialize());
                Assert.DoesNotContain(null, Components(app));
                // The contents model is taken once, before the disc type changes, so the asserts
                // show SetDiscType updating this same object.
                ContentsModel contents = app.GetProjectManagerInterface().GetContentsModel();

                app.SetDiscType(DISC_FORMAT.DISC_FORMAT_DVD);
                Assert.Equal(DiscType.DISC_TYPE_DVD, contents.GetDiscType());
                // The test expects the disc type still to read DVD after AVCHD is set.
                app.SetDiscType(DISC_FORMAT.AVCHD);
                Assert.Equal(DiscType.DISC_TYPE_DVD, contents.GetDiscType());
            }
        }

        [Fact]
        public void DisposeReleasesEveryComponent()
        {
            Bravenia.Logic.BraveniaApp.BraveniaApp app = new Bravenia.Logic.BraveniaApp.BraveniaApp();
            app.Initialize();
            app.Dispose();

            Assert.False(app.IsInitialize());
            // An array of eight nulls, so every getter must return null after Dispose.
            Assert.Equal(new object[8], Components(app));
        }

        [Fact]
        public void DrpCommonPathComesFromTheRegistryElseBesideTheProgram()
        {
            // A fresh value name makes sure the first read finds no registry value and that
            // separate runs do not clash.
            string valueName = "Test" + Guid.NewGuid().ToString("N");
            Bravenia.Logic.BraveniaApp.BraveniaApp app = new Bravenia.Logic.BraveniaApp.BraveniaApp();
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + @"\Common\DrpEdit", app.GetDrpCommonPath(valueName));

            // CreateSubKey opens the key or creates it; writing under the local machine hive needs
            // the rights to do so.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Bravenia\VhnEdit\DRPCommonPath"))
            {
                key.SetValue(valueName, "/srv/drp");
                try
                {
                    Assert.Equal("/srv/drp", app.GetDrpCommonPath(valueName));
                }
                finally
                {
                    // Only the value is deleted, and in finally, so a failed assert still removes
                    // it; the key itself is left in place.
                    key.DeleteValue(valueName);
                }
            }
        }
    }
}
