/*
 * Command-line entry point that reads one project file and prints what it holds. It builds the
 * application and the project file reader, checks that the file is a project file, then runs
 * ReadProjectFile on a worker thread while the main thread pumps its dispatcher. When the worker
 * ends it posts a message that stops the pump; the main thread then joins the worker, collects
 * online playlists and prints the disc settings, tray, chapters, playlists, albums and missing
 * files. The read result is printed and also returned as the exit code.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Threading;

using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;

namespace Bravenia.Start
{
    /// <summary>
    /// The start: opens one project file with the application's components and prints what it
    /// holds.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Marks the main thread as a single-threaded apartment, as the WPF objects run through its
        /// dispatcher need.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Exactly one argument, the project file path, is accepted; anything else prints the
            // usage line and exits with 1.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: mono BraveniaApp.exe <project file>");
                return 1;
            }

            // Both objects are disposed on every return from this block, including the early one
            // for a file that is not a project file.
            using (Bravenia.Logic.BraveniaApp.BraveniaApp app = new Bravenia.Logic.BraveniaApp.BraveniaApp())
            using (BraveniaProjectFileReader reader = new BraveniaProjectFileReader())
            {
                app.Initialize();
                // Besides answering, this loads the XML and sets up the namespace manager the read
                // uses, so it must come before ReadProjectFile.
                if (!reader.JudgeProjectFile(args[0]))
                {
                    Console.WriteLine(args[0] + " is not a project file.");
                    return 1;
                }

                // The reader changes the models on this thread's dispatcher while it reads on a
                // worker thread.
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                reader.SetDispatcher(dispatcher);
                BraveniaProjectData projectData = app.GetProjectManagerInterface().GetProjectData();
                // Passed by ref, so the reader may fill or replace it; the lambda captures the
                // variable itself, so Print sees whatever list it holds afterwards.
                ArrayList fileList = new ArrayList();
                int result = 0;
                // The nested pump runs until Continue is set false, and only the worker's posted
                // message does that.
                DispatcherFrame frame = new DispatcherFrame();
                Thread worker = new Thread(() =>
                {
                    result = reader.ReadProjectFile(projectData, args[0], ref fileList);
                    // Stopping the frame is queued on the main thread behind work the reader
                    // posted earlier at Normal or higher priority, so that work runs before the
                    // pump ends.
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false));
                });
                worker.Start();
                // Blocks here, pumping messages, until the worker's posted message ends the frame.
                Dispatcher.PushFrame(frame);
                // The worker has reached its last step by now; Join waits for the thread to finish
                // before its results are read.
                worker.Join();

                ArrayList onlinePlaylists = new ArrayList();
                reader.GetOnlinePlaylist(onlinePlaylists);
                Print(projectData, onlinePlaylists, fileList);
                Console.WriteLine("Result: " + result);
                return result;
            }
        }

        private static void Print(BraveniaProjectData projectData, ArrayList onlinePlaylists, ArrayList fileList)
        {
            DiscModel disc = projectData.GetDiscModel();
            ContentsModel contents = projectData.GetContentsModel();
            DiscTemplate template = disc.GetDiscTemplate();
            TemplateDetailSetting detail = disc.GetTemplateDetailSetting();
            SlideShow slideShow = disc.GetSlideShow();

            Console.WriteLine("Disc: \"" + disc.GetDiscTitle() + "\" " + disc.GetDiscFormat().GetDiscFormat() + " (" + contents.GetDiscType() + ")");
            Console.WriteLine("Template: category " + template.GetCategoryID() + ", theme " + template.GetTemplateID() + ", index " + template.GetTemplateIndex()
                + ", wide " + template.GetWideMenu() + ", changeable " + template.GetCanChangeFlag()
                + ", music " + detail.GetMusicType() + " \"" + detail.GetMusicPath() + "\", font " + detail.GetCurrentFont());
            Console.WriteLine("Opening movie: auto " + disc.GetOpenningMovie().GetAutoCreationFlag() + ", " + Join(disc.GetOpenningMovie().GetOpenningMovie()));
            Console.WriteLine("Slideshow: " + slideShow.GetShowPictureSpan() + " s a picture, fit music " + slideShow.GetAutoAdjustFlag()
                + ", date caption " + slideShow.GetShowingCaptionCase() + ", random transition " + slideShow.GetRandomtransitionUseCase()
                + ", transition " + slideShow.GetTransitionID() + " (plug-in " + slideShow.GetPluginID() + "), shuffle " + slideShow.GetShufState());
            // SlideShow starts with no audio list, so it can be null here; Join below covers the
            // same case for the opening movie.
            if (slideShow.GetAudioFile() != null)
            {
                foreach (MusicInfo music in slideShow.GetAudioFile())
                {
                    Console.WriteLine("  Music: " + music.MusicTitle + " (" + music.MusicPath + ")");
                }
            }

            Console.WriteLine("Tray:");
            foreach (MediaFileProperty file in contents.GetContentsTray())
            {
                // Title and taken time are added only when they are not null.
                Console.WriteLine("  " + file.ID + " " + file.FileFullPath + (file.Title != null ? " \"" + file.Title + "\"" : "")
                    + (file.TakenTime != null ? ", taken " + file.TakenTime : ""));
                foreach (Chapter chapter in file.GetChapter())
                {
                    Console.WriteLine("    Chapter " + chapter.ID + " \"" + chapter.Name + "\" " + chapter.StartSec + "-" + chapter.EndSec + " ms, frames "
                        + chapter.StartPosition + "-" + chapter.EndPosition
                        + (chapter.CutState ? ", cut" : ""));
                }
            }
            foreach (PlaylistData playlist in contents.GetPlaylists())
            {
                Console.Write("Playlist \"" + playlist.GetName() + "\" (" + playlist.GetPlaylistType() + "):");
                foreach (MediaFileProperty file in playlist.GetItems())
                {
                    Console.Write(" " + file.ID);
                }
                Console.WriteLine();
            }
            foreach (OnlinePlayList album in onlinePlaylists)
            {
                Console.WriteLine("Online album \"" + album.Name + "\" (" + album.PlayListType + "), service " + album.ServiceId + ", album " + album.AlbumId);
            }
            // Each entry must be a tagFileInfo; foreach casts it and throws InvalidCastException
            // on anything else.
            foreach (tagFileInfo missing in fileList)
            {
                Console.WriteLine("Missing: " + missing.filePath + " (" + missing.fileType + ")");
            }
        }

        private static string Join(ArrayList list)
        {
            // A null list prints "none"; otherwise the items' ToString results are joined with
            // commas.
            return list == null ? "none" : string.Join(", ", list.ToArray());
        }
    }
}
