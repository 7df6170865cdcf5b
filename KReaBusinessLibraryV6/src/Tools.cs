/*
 * Shared helpers: geometry and angle math, two-way wiring of event sinks to sources, and file
 * paths for project copies and the per-process calculation folder. The calculation helpers all
 * build on GetPIDCalculationPath, so creating, using and cleaning the folder refer to the same
 * location.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Meshers.Models;
using System;
using System.Diagnostics;
using System.IO;

namespace KReaBusinessLibraryV6
{
    public static class Tools
    {
        public static bool IsAlmostEqualTo(this double a, double b)
        {
            return Math.Abs(a - b) <= double.Epsilon;
        }

        /// <summary>
        /// Stiffness is esValue over the Euclidean distance, both rounded to 6 decimals. Example:
        /// (0,0,0), (3,4,0) and esValue 10 give distance 5 and K = 2. Points closer than about 5e-7
        /// round to zero distance and throw.
        /// </summary>
        public static Data ComputeRaideurK((double X, double Y, double Z) a
            , (double X, double Y, double Z) b, double esValue)
        {
            var result = DataHelper.GetInitializedData(null, "K", EnumDataType.Raideur);

            double xTerm = (b.X - a.X) * (b.X - a.X);
            double yTerm = (b.Y - a.Y) * (b.Y - a.Y);
            double zTerm = (b.Z - a.Z) * (b.Z - a.Z);
            double distance = Math.Round((Math.Sqrt(xTerm + yTerm + zTerm)), 6);

            if (distance == 0.0)
            {
                throw new InvalidOperationException(
                    "La distance entre les deux points ne peut pas être nulle");
            }

            result.Value = Math.Round(esValue / distance, 6);
            return result;
        }
        public static Data ComputeRaideurK(Point3D pointA, Point3D pointB, double esValue)
        {
            return ComputeRaideurK((pointA.X, pointA.Y, pointA.Z),
                (pointB.X, pointB.Y, pointB.Z), esValue);
        }

        /// <summary>
        /// Example: 180 gives π.
        /// </summary>
        public static double DegreesToRadians(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        public static double RadiansToDegrees(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// All components share the factor n1² + n2²: the result is that factor times (−(n1·cosβ −
        /// n2·sinβ)·cosα, −(n1·sinβ + n2·cosβ)·cosα, sinα), angles in radians. Example: n1 = 1, n2
        /// = 0, α = β = 0 gives (−1, 0, 0).
        /// </summary>
        public static (double x, double y, double z) ComputeNormal(double alpha, double beta, double n1, double n2)
        {
            var x = -(
              Math.Pow(n1, 3) * Math.Cos(beta)
            - Math.Pow(n1, 2) * n2 * Math.Sin(beta)
            + n1 * Math.Pow(n2, 2) * Math.Cos(beta)
            - Math.Pow(n2, 3) * Math.Sin(beta)
            ) * Math.Cos(alpha);

            var y = -(
             Math.Pow(n1, 3) * Math.Sin(beta)
            + Math.Pow(n1, 2) * n2 * Math.Cos(beta)
            + n1 * Math.Pow(n2, 2) * Math.Sin(beta)
            + Math.Pow(n2, 3) * Math.Cos(beta)
            ) * Math.Cos(alpha);

            var z = (
             Math.Pow(n1, 2)
            + Math.Pow(n2, 2)
            ) * Math.Sin(alpha);

            return (x, y, z);
        }

        /// <summary>
        /// Wires both ways: three source events call sink handlers and two sink events call source
        /// handlers. Calling it twice attaches every handler twice.
        /// </summary>
        public static void SubscribeSinkToSource<T>(IEventSink<T> i_mySinkObject, IEventSource<T> i_mySourceObject)
        {
            i_mySourceObject.Updated += i_mySinkObject.OnDataUpdated;
            i_mySourceObject.SaveTo += i_mySinkObject.OnSaveToData;
            i_mySourceObject.ShallUnsubscribe += i_mySinkObject.OnShallUnsubscribe;
            i_mySinkObject.NeedSaveTo += i_mySourceObject.OnNeedSaveTo;
            i_mySinkObject.Dies += i_mySourceObject.OnDies;
            Logger.Instance?.Log(LogLevel.Debug, $@"Souscription de {i_mySinkObject.ToString()} à {i_mySourceObject.ToString()}");
        }

        public static void UnSubscribeSinkFromSource<T>(IEventSink<T> i_mySinkObject, IEventSource<T> i_mySourceObject)
        {
            i_mySourceObject.Updated -= i_mySinkObject.OnDataUpdated;
            i_mySourceObject.SaveTo -= i_mySinkObject.OnSaveToData;
            i_mySourceObject.ShallUnsubscribe -= i_mySinkObject.OnShallUnsubscribe;
            i_mySinkObject.NeedSaveTo -= i_mySourceObject.OnNeedSaveTo;
            i_mySinkObject.Dies -= i_mySourceObject.OnDies;
            Logger.Instance?.Log(LogLevel.Debug, $@"Annulation de la souscription de {i_mySinkObject.ToString()} à {i_mySourceObject.ToString()}");
        }

        /// <summary>
        /// Trouve le nom d'un nouveau fichier
        /// </summary>
        public static string FindNewFreeProjectName(string actuPath)
        {
            // Tries name(0), name(1) and so on in the same folder, always with the project
            // extension, until no file exists. Example: with a(0) taken, a.ext gives a(1) plus the
            // project extension.
            int i = 0;
            string potentialName = $@"{GetFilePathWithoutExtension(actuPath)}({i}).{Configuration.GetProjectFileExtension()}";

            while (File.Exists(potentialName))
            {
                i++;
                potentialName = $@"{GetFilePathWithoutExtension(actuPath)}({i}).{Configuration.GetProjectFileExtension()}";
            }

            return potentialName;
        }

        public static string GetFilePathWithoutExtension(string filePath)
        {
            string filePathOnly = Path.GetDirectoryName(filePath);
            string filenameOnly = Path.GetFileNameWithoutExtension(filePath);
            // GetDirectoryName gives null for a root or null path, and then an empty string is
            // returned.
            if (filePathOnly != null)
            {
                return Path.Combine(filePathOnly, filenameOnly);
            }

            return string.Empty;
        }

        public static string GetCalculationFilePathWithoutExtension()
        {
            return Path.Combine(GetCalculationDirectoryPath(), "file");
        }

        /// <summary>
        /// The path ends with a separator, so GetDirectoryName yields the process folder itself,
        /// which is created if missing.
        /// </summary>
        public static string GetCalculationDirectoryPath()
        {
            string pid = Process.GetCurrentProcess().Id.ToString();
            string path = GetPIDCalculationPath();
            string dirName = Path.GetDirectoryName(path);
            if (dirName != null && !Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }

            return path;
        }

        /// <summary>
        /// The process id gives each running instance its own folder under the temp path.
        /// </summary>
        public static string GetPIDCalculationPath()
        {
            string pid = Process.GetCurrentProcess().Id.ToString();
            return $@"{Path.GetTempPath()}{$@"Solnerex\{Configuration.ProgramName}\"}{pid}\";
        }

        /// <summary>
        /// Deletes this process's folder and its contents; a failure while deleting is swallowed.
        /// </summary>
        public static void CleanCalculationPath()
        {
            string pidPath = GetPIDCalculationPath();
            try
            {
                if (Directory.Exists(pidPath))
                {
                    Directory.Delete(pidPath, true);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
