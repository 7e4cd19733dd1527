/*
 * Deletes .bmp, .jpg and .png files from the system temp folder whose names are at least 40
 * characters long. The static constructor captures the temp path, a start time and a lock object
 * once. Each extension gets its own filtered enumeration, which is passed to a routine that
 * deletes the files while holding that lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Serilog;

namespace CortexTools3.Services
{
  public sealed class TemporaryFilesFolderManager
  {
    public TemporaryFilesFolderManager()
    {
    }
    static TemporaryFilesFolderManager()
    {
      toolSingleton = CortexToolsSingleton.Instance;

      currentTimeStarted = DateTime.Now;
      location = Path.GetTempPath();
      Log.Logger.Information($"Starting the Temporary files folder Manager {currentTimeStarted}");
    }

    private static bool DeleteAllTemporaryFilesInSelectedFolder(IEnumerable<string> List)
    {
      // Returns true if at least one file was deleted. An access or IO error stops the loop and
      // returns false even after earlier deletions. An ArgumentException keeps the result reached
      // so far.
      bool res = false;
      try
      {
        lock (toolSingleton)
        {
          foreach (string fullPath in List)
          {
            if (File.Exists(fullPath))
            {
              File.Delete(fullPath);
              res = true;
            }
          }
        }
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
      catch (IOException)
      {
        return false;
      }
      catch (ArgumentException)
      {
      }
      return res;
    }

    internal static bool DeleteAllTemporalFilesInSelectedFolder()
    {
      // The non-short-circuit & processes all three extensions even after a false. The result is
      // true only if every extension deleted at least one file.
      return DeleteTemporalFilesWithSelectedExtension(".bmp") &
             DeleteTemporalFilesWithSelectedExtension(".jpg") &
             DeleteTemporalFilesWithSelectedExtension(".png");
    }

    private static bool DeleteTemporalFilesWithSelectedExtension(string searchExtension) => DeleteAllTemporaryFilesInSelectedFolder(
      from fileName in Directory.EnumerateFiles(location) let fullPath = Path.GetFullPath(fileName) where Path.GetFileName(fullPath).Length >= 40 && Path.GetExtension(fullPath).ToLower().Equals(searchExtension) select fileName);

    private static CortexToolsSingleton toolSingleton;
    private static DateTime currentTimeStarted;
    private static string location;

  }
}
