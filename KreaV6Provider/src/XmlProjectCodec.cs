/*
 * Reads a project with XmlSerializer from either plain or GZip-compressed XML, choosing by whether
 * the file parses as XML, and writes it back as plain XML. Read wraps every failure, including an
 * old-format extension, in one catch that reports it at FATAL to ExceptionManager. It then returns
 * whatever toReturn holds, which is null when reading failed. LoadFromFile is the static entry
 * used by ProjectHelper.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using KReaBusinessLibraryV6;

namespace KreaV6Provider.Krea
{
    public class XmlProjectCodec : IProjectCodec
    {
        public static Project LoadFromFile(string filePath)
        {
            XmlProjectCodec xp = new XmlProjectCodec();
            return xp.Read(filePath);
        }

        /// <summary>
        /// Parses the whole file and returns false on any exception, which is how a compressed file
        /// is told apart from plain XML; a broken plain file also lands here and then fails in the
        /// GZip branch. The null resolver stops the reader from fetching external resources named
        /// in the document.
        /// </summary>
        private static bool IsProjectFileXmlValid(string filePath)
        {
            using (XmlTextReader reader = new XmlTextReader(filePath))
            {
                reader.XmlResolver = null;
                try
                {
                    while (reader.Read())
                    {
                    }
                }
                catch
                {
                    //do nothing - reader is not valid
                    return false;
                }
            }
            return true;
        }

        public Project Read(string fromFile)
        {
            Project toReturn = null;
            try
            {
                DateTime dtBefore = DateTime.Now;
                // Old-format files are refused here; the exception is caught below and reported at
                // FATAL.
                if (Path.GetExtension(fromFile)?.Replace(".", "").ToUpperInvariant() == Configuration.GetOldProjectFileExtension()) // v2
                {
                    throw new NotSupportedException();
                }

                Logger.Instance?.Log(LogLevel.INFO, "Start");
                // A plain XML file is read twice: once by the validity scan, once by the
                // serializer.
                if (IsProjectFileXmlValid(fromFile))
                {
                    FileStream fs = new FileStream(fromFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    XmlSerializer serializer = new XmlSerializer(typeof(Project));
                    toReturn = (Project)serializer.Deserialize(fs);
                    fs.Close();
                }
                else
                {
                    TimeSpan ts = DateTime.Now - dtBefore;
                    dtBefore = DateTime.Now;
                    Logger.Instance?.Log(LogLevel.INFO,
                        "Durée test isXML : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

                    using (FileStream fs = new FileStream(fromFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (GZipStream zip = new GZipStream(fs, CompressionMode.Decompress))
                        {
                            ts = DateTime.Now - dtBefore;
                            dtBefore = DateTime.Now;
                            Logger.Instance?.Log(LogLevel.INFO,
                                "Durée décompression projet : " +
                                ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
                            XmlSerializer serializer = new XmlSerializer(typeof(Project));
                            toReturn = (Project)serializer.Deserialize(zip);
                            ts = DateTime.Now - dtBefore;
                            dtBefore = DateTime.Now;
                            Logger.Instance?.Log(LogLevel.INFO,
                                "Durée désérialisation projet : " +
                                ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
                            zip.Close();
                        }
                    };
                }

                // A fresh codec is attached, and both flags are cleared so a just-loaded project
                // starts unmodified and unchecked.
                if (null != toReturn)
                {
                    toReturn.IsModified = false;
                    toReturn.IsChecked = false;
                    toReturn.SetCodec(new XmlProjectCodec());
                }

                // This figure runs from the last reset: from the start of Read for plain XML, from
                // after deserialization for compressed files.
                TimeSpan ts2 = DateTime.Now - dtBefore;
                Logger.Instance?.Log(LogLevel.INFO,
                    "Unzip resultats : " + ts2.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, LogLevel.FATAL);
            }

            return toReturn;
        }

        /// <summary>
        /// Writes uncompressed XML, which Read accepts through its plain branch. Attributes are
        /// reset to Normal first so a read-only file can still be replaced; FileMode.Create
        /// truncates an existing file.
        /// </summary>
        public void Save(Project project, string toFile)
        {
            if (File.Exists(toFile))
            {
                File.SetAttributes(toFile, FileAttributes.Normal);
            }
            using (FileStream fs = new FileStream(toFile, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Project));
                serializer.Serialize(fs, project);
            }
        }
    }
}
