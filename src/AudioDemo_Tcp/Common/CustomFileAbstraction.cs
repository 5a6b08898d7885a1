using System;

using System;
using System.IO;

namespace AudioDemo_Tcp.Common
{
    public class CustomFileAbstraction : TagLib.File.IFileAbstraction
    {
        private string _name;
        private FileStream _stream;

        public CustomFileAbstraction(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("This filePath parameter is invalid.", filePath);
            }

            _name = filePath;
            // The handle is opened read-write at construction and held until CloseStream disposes
            // it.
            _stream = new FileStream(filePath, FileMode.Open);
        }

        public string Name
        {
            get { return _name; }
        }

        public Stream ReadStream
        {
            get { return _stream; }
        }

        /// <summary>
        /// The same stream as ReadStream, opened again when CloseStream has disposed it after a
        /// read.
        /// </summary>
        public Stream WriteStream
        {
            get
            {
                if (!_stream.CanRead)
                {
                    _stream = new FileStream(_name, FileMode.Open);
                }
                return _stream;
            }
        }

        /// <summary>
        /// Disposing either property closes the one shared stream, and a repeated Dispose does
        /// nothing; a later WriteStream opens it again.
        /// </summary>
        public void CloseStream(Stream stream)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }
}
