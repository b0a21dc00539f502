/*
 * Static helpers that map tree nodes (DirectoryNode, FileNode) to disk paths through
 * TreeHelper.GetFullPathForNode and then create, copy, rename and delete the matching files and
 * folders. Image files can have a WebP sidecar with the same base name. CopyFileToNodeFolder can
 * create it, while DeleteFile and Rename carry it along, so all three depend on which extensions
 * IsImage accepts. Name helpers pick unused file and folder names by appending a counter. Text
 * files are read and written as UTF-8, and GetInternalPath depends on
 * ProjectLogic.Instance.ProjectData being loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using DALogic.FileLogic;
using InformationManagerLogic.Model;
using InformationManagerLogic.Images;
using WebPWrapper;

namespace InformationManagerLogic.FileOperations
{
    public class FileSystem
    {
        /// <summary>
        /// Recursively copies every file and subfolder of Src into Dst, creating Dst when needed
        /// and overwriting files that already exist there.
        /// </summary>
        public static void CopyDirectory(string Src, string Dst)
        {
            // Dst gets a trailing separator so the plain string concatenation below forms child
            // paths, e.g. "out" plus "a.txt" gives "out\a.txt" rather than "outa.txt".
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);
            String[] Files = Directory.GetFileSystemEntries(Src);
            foreach (string Element in Files)
            {
                // Sub directories
                if (Directory.Exists(Element))
                    CopyDirectory(Element, Dst + Path.GetFileName(Element));
                // Files in directory
                else
                    File.Copy(Element, Dst + Path.GetFileName(Element), true);
            }
        }

        /// <summary>
        /// Returns the folder that holds the executing assembly; CodeBase is a URI, so it is turned
        /// into a local path first.
        /// </summary>
        public static string GetApplicationPath()
        {
            var path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase)
                .LocalPath);
            return path;
        }

        /// <summary>
        /// Deletes a tree bottom-up: files first, then subfolders recursively, and finally the
        /// now-empty folder itself with a non-recursive Directory.Delete.
        /// </summary>
        public static void DeleteDirectory(string target_dir)
        {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                // Clearing attributes lets read-only files be deleted, which File.Delete would
                // otherwise refuse.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);
            }

            Directory.Delete(target_dir, false);
        }

        public static string GetTempFolder()
        {
            return System.IO.Path.GetTempPath();
        }

        /// <summary>
        /// Returns false without touching the disk when the folder already exists, and true after
        /// creating it.
        /// </summary>
        public static bool CreateFolder(DirectoryNode parentNode, string name)
        {
            var success = true;
            var s = TreeHelper.GetFullPathForNode(parentNode, name);
            if (!Directory.Exists(s))
            {
                Directory.CreateDirectory(s);
            }
            else
            {
                success = false;
            }

            return success;
        }

        public static void DeleteFile(FileNode file)
        {
            var fname = TreeHelper.GetFullPathForNode(file);
            File.Delete(fname);
            // For images the .webp sidecar goes too if present, e.g. deleting "pic.png" also
            // removes "pic.webp".
            if (IsImage(fname))
            {
                var f = Path.ChangeExtension(fname,".webp");
                if (File.Exists(f))
                {
                    File.Delete(f);
                }
            }
        }

        public static void DeleteFolder(DirectoryNode node)
        {
            // Recursive delete of the node's folder and everything in it.
            Directory.Delete(TreeHelper.GetFullPathForNode(node), true);
        }

        public static bool CheckValidFileName(string fileName)
        {
            // Checks only for characters that are invalid in a file name, so an empty name passes.
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Copies src into the node's folder under its own file name and returns the path actually
        /// written. With overwrite false an existing target is kept and the copy gets a numbered
        /// name. With webp true an image copy also gets a .webp version beside it.
        /// </summary>
        public static string CopyFileToNodeFolder(DirectoryNode node, string src, bool overwrite, bool webp=false)
        {
            var dst = TreeHelper.GetFullPathForNode(node);
            dst = Path.Combine(dst, Path.GetFileName(src));
            if (!overwrite)
            {
                dst = GetNewFileNameIfFileExists(dst);
            }

            // Overwrite is true here because, when overwrite was false, dst has already been made
            // unique above.
            File.Copy(src, dst, true);

            // if is png or jpg create webp version too
            if (webp)
            {
                if (IsImage(dst))
                {
                    var webpDst = Path.ChangeExtension(dst,".webp");
                    ConvertToWebPImage(dst, webpDst);
                }
                
            }

            return dst;
        }

        /// <summary>
        /// Same as the public overload, but the copy is named targetName and no WebP version is
        /// made.
        /// </summary>
        internal static string CopyFileToNodeFolder(DirectoryNode node, string src, string targetName, bool overwrite)
        {
            var dst = TreeHelper.GetFullPathForNode(node);
            dst = Path.Combine(dst, targetName);
            if (!overwrite)
            {
                dst = GetNewFileNameIfFileExists(dst);
            }

            File.Copy(src, dst, true);

            return dst;
        }

        /// <summary>
        /// Appends 1, 2, ... to the base name until no file exists, e.g. with "photo.png" present
        /// it gives "photo1.png", then "photo2.png". An unused path comes back unchanged. Only
        /// files are checked, not folders.
        /// </summary>
        public static string GetNewFileNameIfFileExists(string dstFile)
        {
            var ext = Path.GetExtension(dstFile);
            var fname = Path.GetFileNameWithoutExtension(dstFile);
            var folder = Path.GetDirectoryName(dstFile);
            var ret = dstFile;
            int c = 1;
            while (File.Exists(ret))
            {
                ret = folder + Path.DirectorySeparatorChar + fname + c + ext;
                c++;
            }

            return ret;
        }

        /// <summary>
        /// Case-sensitive suffix test: all-lower or all-upper .jpg, .jpeg, .png and .gif count, and
        /// mixed case such as ".Jpg" does not.
        /// </summary>
        public static bool IsImage(string fileName)
        {
            bool b = false;
            if (fileName.EndsWith(".jpg")) b = true;
            if (fileName.EndsWith(".png")) b = true;
            if (fileName.EndsWith(".jpeg")) b = true;
            if (fileName.EndsWith(".gif")) b = true;

            if (fileName.EndsWith(".JPG")) b = true;
            if (fileName.EndsWith(".PNG")) b = true;
            if (fileName.EndsWith(".JPEG")) b = true;
            if (fileName.EndsWith(".GIF")) b = true;
            return b;
        }

        public static string GetNextAvailableFolderName(string folder)
        {
            // Returns same filename or alters it to make it unique (if the file exists)
            if (!Directory.Exists(folder))
                return folder;

            string numberedFilename;

            string path = GetParentDirectory(folder);

            // The counter is raised before first use, so an existing "Docs" becomes "Docs2", then
            // "Docs3". The name is split like a file name, so "v1.0" becomes "v12.0".
            int i = 1;
            do
            {
                i++;
                numberedFilename = CreateNumberedFilename(folder, i);
                numberedFilename = Path.Combine(path, numberedFilename);
            } while (Directory.Exists(numberedFilename));

            return numberedFilename;
        }

        private static string CreateNumberedFilename(string filename, int number)
        {
            string bareFilename = Path.GetFileNameWithoutExtension(filename);
            string extension = Path.GetExtension(filename);
            return string.Format("{0}{1}{2}", bareFilename, number, extension);
        }

        public static string GetParentDirectory(string path)
        {
            return Directory.GetParent(path).FullName;
        }

        public static bool IsDirectoryEmpty(string dirPath)
        {
            // True only when the folder has neither files nor subfolders.
            if ((Directory.GetFiles(dirPath).Length == 0) && (Directory.GetDirectories(dirPath).Length == 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares only direct subfolder names, using ordinal, case-sensitive equality.
        /// </summary>
        public static bool CheckIfDirectoryExistsInDirectory(string folder, string name)
        {
            DirectoryInfo d = new DirectoryInfo(folder);
            foreach (var di in d.GetDirectories())
            {
                if (di.Name == name) return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the subfolders of folder but leaves its top-level files. A subfolder that cannot
        /// be deleted is skipped silently and the rest still go.
        /// </summary>
        internal static void CleanFolder(string folder)
        {
            if (!Directory.Exists(folder)) return;
            // Delete content of folder
            DirectoryInfo d = new DirectoryInfo(folder);
            foreach (var di in d.GetDirectories())
            {
                try
                {
                    DeleteDirectory(di.FullName);
                }
                catch { }
            }
        }

        /// <summary>
        /// Empties targetDir of files and subfolders while keeping the folder itself; read-only
        /// attributes are not cleared first here.
        /// </summary>
        public static void DeleteAllFilesAndFolder(string targetDir)
        {
            DirectoryInfo dir = new DirectoryInfo(targetDir);
            foreach(FileInfo file in dir.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                subDir.Delete(true);
            }
        }

        
        /// <summary>
        /// Project-relative "_internal" folder path; the folder is not created here.
        /// </summary>
        public static string GetInternalPath()
        {
            var path = Path.Combine(ProjectLogic.Instance.ProjectData.ProjectPath, "_internal");
            return path;
        }

        /// <summary>
        /// Moves each old file to its new name, skipping pairs whose old file is missing or whose
        /// new name is empty. When the old name is an image, a .webp sidecar is moved to the new
        /// base name too. An IOException stops the loop, so pairs handled earlier stay renamed.
        /// </summary>
        public static void Rename(List<OldNewFilenames> lsOldNewFilenames)
        {
            foreach (var items in lsOldNewFilenames)
            {
                try
                {
                    if (File.Exists(items.OldFilename) && !string.IsNullOrEmpty(items.NewFilename))
                    {
                        File.Move(items.OldFilename, items.NewFilename);
                        if (FileSystem.IsImage(items.OldFilename))
                        {
                            var oldWebPFilename = Path.ChangeExtension(items.OldFilename, ".webp");
                            var newWebPFilename = Path.ChangeExtension(items.NewFilename, ".webp");

                            if (File.Exists(oldWebPFilename))
                            {
                                File.Move(oldWebPFilename, newWebPFilename);
                            }
                        }
                    }
                }
                catch (System.IO.IOException ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Compares every pair of new names with ordinal equality and returns true at the first
        /// duplicate. Names differing only in case count as distinct, and lists of zero or one
        /// entries give false.
        /// </summary>
        public static bool IsIdenticalFilenameInList(List<OldNewFilenames> lsOldNewFilenames)
        {
            var identicalFilenames = false;
            for (int i = 0; i < lsOldNewFilenames.Count - 1; i++)
            {
                for (int n = i+1; n < lsOldNewFilenames.Count; n++)
                {
                    if (lsOldNewFilenames[i].NewFilename == lsOldNewFilenames[n].NewFilename)
                    {
                        identicalFilenames = true;
                        return identicalFilenames;
                    }
                }
            }

            return identicalFilenames;
        }

        /// <summary>
        /// Returns an empty string when the file does not exist.
        /// </summary>
        public static string LoadTextFile(string fileName)
        {
            var content = "";
            if (File.Exists(fileName))
            {
                content = File.ReadAllText(fileName, Encoding.UTF8);
            }

            return content;
        }

        public static void SaveTextFile(string fileName, string content)
        {
            File.WriteAllText(fileName, content, Encoding.UTF8);
        }

        /// <summary>
        /// An existing file path is never treated as a URL. Otherwise any string the Uri
        /// constructor accepts counts, which includes rooted local paths that do not exist, such as
        /// a missing "C:\a.txt".
        /// </summary>
        public static bool IsPathURL(string path)
        {
            if (File.Exists(path)) return false;
            try
            {
                new Uri(path);
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Convert an image to an webp image file
        /// </summary>
        /// <param name="sourceImage">Can be jpg,png or an other file type that is an image. If it is not a recognized image no conversion will be made</param>
        /// <param name="webpImage">The new webp image file path</param>
        public static void ConvertToWebPImage(string sourceImage, string webpImage)
        {
            // Invalid or non-image input returns without writing anything.
            if (!string.IsNullOrWhiteSpace(sourceImage) && !string.IsNullOrWhiteSpace(webpImage) &&
                File.Exists(sourceImage) && FileSystem.IsImage(sourceImage))
            {
                try
                {
                    using (var image = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(sourceImage))
                    {
                        byte[] rawWebP;
                        using (var webPConvert = new WebP())
                        {
                            // Lossy encoding at quality 75 on the 0 to 100 scale.
                            rawWebP = webPConvert.EncodeLossy(image, 75);
                        }

                        File.WriteAllBytes(webpImage, rawWebP);
                    }

                }
                catch (Exception e)
                {
                    // Any failure while loading, encoding or writing is rethrown as
                    // InvalidOperationException, with the original as the inner exception.
                    throw new System.InvalidOperationException("When converting image to Webp image an exceptions occurs",
                        e);
                }

            }
        }


    }
}
