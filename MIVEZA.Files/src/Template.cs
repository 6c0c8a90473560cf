/*
 * Replaces placeholders of the form <$key$> with values, either in a file or in a string. Replace
 * reads InputFile line by line and writes the result to OutputFile. It tries the caller's keys
 * first, then the predefined keys for date, time and user name, then environment variables.
 * ReplaceStringBuffer works on InputBuffer and stores the result in OutputBuffer, using only the
 * caller's keys and the predefined keys. Both methods first call SetDateTimeFormat, which
 * refreshes the predefined date value, and InputFile and OutputFile must be set before Replace is
 * called.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace MIVEZA.Files
{
	/// <summary>
	/// Replaces keys in template files and string buffers.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [Guid("37142E06-1402-4b8e-8DAB-832050506BF5")]
	public class Template : ITemplate
	{
        
        /// <summary>
        /// Explicit implementation of <see cref="ITemplate.InputFile"/>
        /// </summary>
        string ITemplate.InputFile
        {
            get
            {
                return this.InputFile;
            }
            set
            {
                InputFile = value; 
            }
        }

        
        /// <summary>
        /// Explicit implementation of <see cref="ITemplate.OutputFile"/>
        /// </summary>
        string ITemplate.OutputFile
        {
            get
            {
                return this.OutputFile;
            }
            set
            {
                OutputFile = value;
            }
        }

        private string _inputFile;
		private string _outputFile;
		private string _inputBuffer;
		private string _outputBuffer;
		/// <summary>
		/// Environment variables are taken once when the object is built, so later changes to the
		/// process environment are not seen by Replace.
		/// </summary>
		private readonly IDictionary _environmentVariables = Environment.GetEnvironmentVariables();
		
        /// <summary>
        /// Parallel to _predefinedValues: the key at index i is replaced by the value at the same
        /// index.
        /// </summary>
        private readonly string[] _predefinedKeys = {
                                            "AS_DATE", 
                                            "AS_TIME", 
                                            "AS_USER_NAME"
                                        };
		
        /// <summary>
        /// Filled when the object is built; only index 0, the date, is recomputed by
        /// SetDateTimeFormat, so the time value is the time of construction.
        /// </summary>
        private readonly string[] _predefinedValues = {
                                              DateTime.Now.ToLocalTime().ToString("D", Thread.CurrentThread.CurrentUICulture.DateTimeFormat), 
                                              DateTime.Now.ToLocalTime().ToString("t", Thread.CurrentThread.CurrentUICulture.DateTimeFormat), 
                                              Environment.UserName
                                          };
		
        /// <summary>
        /// Constructor.
        /// </summary>
        public Template()
        {
        } //constructor



	    /// <summary>
        /// Replaces keys in the templates
        /// </summary>
        /// <param name="keys">The keys to replace, separated by "\n".</param>
        /// <param name="values">The values to replace with, separated by "\n".</param>
        public void Replace(string keys, string values)
        {
            // Both strings are split on '\n' only, so a '\r' from CRLF input stays on each part
            // and must match the template text exactly; unequal part counts make the array
            // overload throw.
            string[] keysArray = keys.Split('\n');
            string[] valuesArray = values.Split('\n');
            Replace(keysArray, valuesArray);
        } //Replace

        /// <summary>
        /// Sets the date time format.
        /// </summary>
        private void SetDateTimeFormat()
        {
            string tempString;

            //LongDatePattern =	{0:D}
            DateTime dateNow = DateTime.Now;
            tempString = dateNow.ToLocalTime().ToString("D", Thread.CurrentThread.CurrentUICulture.DateTimeFormat);
            // Drops everything up to and including the first comma, then trims, so "Weekday, rest"
            // becomes "rest"; with no comma IndexOf gives -1, Remove(0, 0) removes nothing and the
            // full string is kept.
            _predefinedValues[0] = tempString.Remove(0, tempString.IndexOf(",", StringComparison.Ordinal) + 1).Trim();
        } //SetDateTimeFormat

		/// <summary>
		/// Gets or sets the input file to be processed.
		/// </summary>
		public string InputFile
		{
			get
			{
				return _inputFile;
			} //get
			set
			{
				_inputFile = value;
			} //set
		} //InputFile

        /// <summary>
		/// Gets or sets the output file.
		/// </summary>
		public string OutputFile
		{
			get
			{
				return _outputFile;
			} //get
			set
			{
				_outputFile = value;
			} //set
		} //OutputFile

        /// <summary>
		/// Gets or sets the buffer to be processed.
		/// </summary>
		public string InputBuffer
		{
			get
			{
				return _inputBuffer;
			} //get
			set
			{
				_inputBuffer = value;
			} //set
		} //InputBuffer


		/// <summary>
		/// Gets or sets the output buffer.
		/// </summary>
		public string OutputBuffer
		{
			get
			{
				return _outputBuffer;
			} //get
			set
			{
				_outputBuffer = value;
			} //set
		} //OutputBuffer


        /// <summary>
        /// Replaces keys in the Templates
        /// </summary>
        /// <param name="keys">The keys to replace.</param>
        /// <param name="values">The values to replace with.</param>
        public void Replace(string[] keys, string[] values)
        {
            // A count mismatch throws before any file is opened, so the output file is left
            // untouched.
            if (keys.Length != values.Length)
                throw new ArgumentException();
            SetDateTimeFormat();

            StreamReader sr = new StreamReader(_inputFile, Encoding.Default);
            StringBuilder fileBuffer = new StringBuilder();
            try
            {
                int indexBegin = 0;
                string line = sr.ReadLine();
                while (line != null)
                {
                    indexBegin = line.IndexOf("<$", indexBegin, StringComparison.Ordinal);
                    bool replaced = false;
                    while (indexBegin != -1)
                    {
                        // The end marker is searched for after the "<$"; if no "$>" follows, the
                        // rest of the line is left unchanged.
                        int indexEnd = line.IndexOf("$>", indexBegin + 2, StringComparison.Ordinal);
                        if (indexEnd < 0)
                            break;
                        // For the line "a<$X$>b", indexBegin is 1 and indexEnd is 4, so variable
                        // is Substring(3, 1), which is "X", and Remove(1, 5) takes out all of
                        // "<$X$>".
                        string variable = line.Substring(indexBegin + 2, indexEnd - indexBegin - 2);
                        for (int i = 0; i < keys.Length; i++)
                        {
                            if (variable == keys[i])
                            {
                                line = line.Remove(indexBegin, indexEnd - indexBegin + 2);
                                line = line.Insert(indexBegin, values[i]);
                                replaced = true;
                                break;
                            }
                        }
                        // Caller keys win over predefined keys, and predefined keys win over
                        // environment variables of the same name.
                        if (!replaced)
                        {
                            for (int i = 0; i < _predefinedKeys.Length; i++)
                            {
                                if (variable == _predefinedKeys[i])
                                {
                                    line = line.Remove(indexBegin, indexEnd - indexBegin + 2);
                                    line = line.Insert(indexBegin, _predefinedValues[i]);
                                    replaced = true;
                                    break;
                                }
                            }
                            if (!replaced)
                            {
                                // A name that matches nothing, including an environment variable
                                // lookup that returns null, leaves the placeholder in the output
                                // as it was.
                                object ol = _environmentVariables[variable];
                                if (ol != null)
                                {
                                    line = line.Remove(indexBegin, indexEnd - indexBegin + 2);
                                    line = line.Insert(indexBegin, ol.ToString());
                                }
                            }
                        }
                        // The search restarts one character after the old start, so text just
                        // inserted is scanned too and may be expanded again. The guard keeps the
                        // start index within the line when an empty value has shortened it to
                        // exactly indexBegin characters.
                        indexBegin = line.IndexOf("<$", indexBegin + 1 < line.Length ? indexBegin + 1 : indexBegin, StringComparison.Ordinal);
                        replaced = false;
                    }
                    // Every line, the last one included, is written back with CRLF, whatever line
                    // ending the input used.
                    fileBuffer.AppendFormat("{0}\r\n", line);
                    line = sr.ReadLine();
                    // Each new line is searched from its beginning.
                    indexBegin = 0;
                }
            }
            finally
            {
                sr.Close();
            }
            // The output file is overwritten, not appended to, and uses the same Encoding.Default
            // as the reader.
            StreamWriter sw = new StreamWriter(_outputFile, false, Encoding.Default);
            try
            {
                // Failures while writing are swallowed, so the caller gets no sign of a partial
                // output file.
                sw.Write(fileBuffer);
            }
            catch (Exception)
            {
            }
            finally
			{
                sw.Flush();
                sw.Close();
            } // try
        } //Replace

        /// <summary>
        /// Replaces keys in the string buffer
        /// </summary>
        /// <param name="keys">The keys to replace.</param>
        /// <param name="values">The values to replace with.</param>
        public void ReplaceStringBuffer(string[] keys, string[] values)
        {
            if (_inputBuffer == null)
                return;
            // Null keys or values are allowed; only the caller's replacements are skipped and the
            // predefined keys are still applied.
            if (keys != null && values != null && keys.Length != values.Length)
                throw new ArgumentException("key and values have diffrent counts", "keys and values");
            SetDateTimeFormat();
            try
            {
                var sb = new StringBuilder(_inputBuffer);
                if (keys != null)
                {
                    for (int i = 0; i < keys.Length; i++)
                    {
                        // Plain StringBuilder replacement of every occurrence; unlike Replace,
                        // environment variables are never substituted here.
                        sb.Replace("<$" + keys[i] + "$>", values[i]);
                    }
                }
                for (int i = 0; i < _predefinedKeys.Length; i++)
                {
                    sb.Replace("<$" + _predefinedKeys[i] + "$>", _predefinedValues[i]);
                }
                // If an exception occurs earlier, OutputBuffer keeps its previous value.
                _outputBuffer = sb.ToString();
            }
            catch (Exception)
            {
            } // try
        } //ReplaceStringBuffer
    } //Template
}
