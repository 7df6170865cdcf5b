using System;
using System.IO;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Serialization
{
    /// <summary>
    /// Base of the objects saved to a file of their own (the project, the program options).
    /// </summary>
    /// <typeparam name="T">The derived type, written by the XML serializer.</typeparam>
    public abstract class SerializableDataCenter<T> where T : SerializableDataCenter<T>
    {
        /// <summary>
        /// Saves to the object's usual file.
        /// </summary>
        public abstract bool Save();

        /// <summary>
        /// Saves to the given file.
        /// </summary>
        protected abstract bool Save(string iStrFilePath);

        /// <summary>
        /// Writes this object as XML to <paramref name="iStrFilePath"/>, creating its folder if
        /// needed. Returns false, after handing the exception to <see cref="ExceptionManager"/>,
        /// when the file cannot be written.
        /// </summary>
        protected bool SaveToFile(string iStrFilePath)
        {
            try
            {
                var directory = Path.GetDirectoryName(iStrFilePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                using (var stream = new FileStream(iStrFilePath, FileMode.Create))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, (T)this);
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex);
                return false;
            }
        }
    }
}
