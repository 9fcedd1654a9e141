/*
 * Creates, deletes and copies folders and files on disk, optionally removing what is already
 * there. CreateFolder and CreateFileFolder prepare a target, and the copy methods call them before
 * copying. The Destination methods turn an Environment.SpecialFolder plus a relative path into a
 * full path, then create or delete it. File.Copy is never told to overwrite, so a file already at
 * the destination makes it throw unless the target was cleared first.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IXVITOR.Common.Utilities
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// With deleteExisting false, an existing folder and its contents are kept, because
        /// CreateDirectory does nothing for a folder that exists. With true, the whole tree is
        /// deleted and recreated empty.
        /// </summary>
        public static void CreateFolder(string folder, bool deleteExisting)
        {
            if (Directory.Exists(folder))
                if (deleteExisting)
                    Directory.Delete(folder, true);

            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Only the file is removed, never its folder. The file is not created; only its parent
        /// folder is ensured.
        /// </summary>
        public static void CreateFileFolder(string file, bool deleteExisting)
        {
            if (File.Exists(file))
                if (deleteExisting)
                    File.Delete(file);

            Directory.CreateDirectory(Path.GetDirectoryName(file));
        }
        public static void DeleteFileFolder(string folder)
        {
            var directory = new DirectoryInfo(folder);
            if (directory.Exists)
            {
                directory.Delete(true);
            }
        }

        public static void CopySourceFolder(string sourceFolder, string destinationFolder, bool deleteExisting = false)
        {
            CreateFolder(destinationFolder, deleteExisting);

            var files = Directory.GetFiles(sourceFolder);
            foreach (var file in files)
                File.Copy(file, Path.Combine(destinationFolder, Path.GetFileName(file)));

            var directories = Directory.GetDirectories(sourceFolder);
            // Subfolders pass false because the top call has already cleared the destination when
            // asked to. For example, copying A with subfolder B into D creates D\B and copies B's
            // files there.
            foreach (var directory in directories)
                CopySourceFolder(directory, Path.Combine(destinationFolder, Path.GetFileName(directory)), false);

        }
        public static void CopySourceFolderWithPattern(List<string> searchPatterns,
                                                    List<string> foldersToCopy,
                                                    string sourceFolder, string destinationFolder)
        {
            foreach (var searchPattern in searchPatterns)
            {
                if (!string.IsNullOrEmpty(searchPattern))
                {
                    // The folder part of the pattern is joined to the destination, so a pattern
                    // such as *.dll puts files directly in destinationFolder.
                    var newFolder = Path.GetDirectoryName(Path.Combine(destinationFolder, searchPattern));
                    CreateFolder(newFolder, false);

                    var filesToCopy = Directory.GetFiles(sourceFolder, searchPattern);
                    foreach (var fileToCopy in filesToCopy)
                    {
                        var fileName = Path.GetFileName(fileToCopy);
                        var destination = Path.Combine(newFolder, fileName);
                        File.Copy(fileToCopy, destination);
                    }
                }
            }
            foreach (var folderToCopy in foldersToCopy)
            {
                var sourceFolderToCopy = Path.Combine(sourceFolder, folderToCopy);
                var destinationFolderToCopy = Path.Combine(destinationFolder, folderToCopy);
                // Each listed folder is copied with deleteExisting true, so any earlier copy at
                // the destination is removed first.
                CopySourceFolder(sourceFolderToCopy, destinationFolderToCopy, true);
            }
        }
        public static void CopySourceFile(string sourceFile, string destinationFile, bool deleteExisting = false)
        {
            CreateFileFolder(destinationFile, deleteExisting);
            File.Copy(sourceFile, destinationFile);
        }

        public static string DestinationFolderBuilder(int environment, string folder, bool deleteExisting = false)
        {
            // The int is cast to an Environment.SpecialFolder value and resolved to that folder's
            // path, then folder is appended to it.
            var specialFolder = (Environment.SpecialFolder)environment;
            var specialFolderPath = Environment.GetFolderPath(specialFolder);

            var combinedFolder = Path.Combine(specialFolderPath, folder);
            CreateFolder(combinedFolder, deleteExisting);
            return combinedFolder;
        }
        public static string DestinationFolderDeleter(int environment, string folder, bool deleteExisting = false)
        {
            var specialFolder = (Environment.SpecialFolder)environment;
            var specialFolderPath = Environment.GetFolderPath(specialFolder);

            var combinedFolder = Path.Combine(specialFolderPath, folder);
            DeleteFileFolder(combinedFolder);
            // The combined path is returned whether or not there was a folder to delete.
            return combinedFolder;
        }

        public static string DestinationFileBuilder(int environment, string folder, string fileName, bool deleteExisting = false)
        {
            var specialFolder = (Environment.SpecialFolder)environment;
            var specialFolderPath = Environment.GetFolderPath(specialFolder);

            var combinedFolder = Path.Combine(specialFolderPath, folder);
            var combinedFile = Path.Combine(combinedFolder, fileName);
            // Only the parent folder is created here; the file is left for the caller to write,
            // after being deleted first when deleteExisting is true.
            CreateFileFolder(combinedFile, deleteExisting);

            return combinedFile;
        }
    }
}
