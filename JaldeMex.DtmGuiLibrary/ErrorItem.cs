using System;
using System.Collections;

using JaldeMex.DtmGuiLibrary.LiteralDtmGuiLibrary;

namespace JaldeMex.DtmGuiLibrary
{
	/// <summary>
	/// Describes an error message
	/// </summary>
	public class ErrorItem
	{
		/// <summary>
		/// List of error messages
		/// </summary>
		private ArrayList errorList;

		/// <summary>
		/// Gets the list of error messages
		/// </summary>
		public ArrayList ErrorList { get { return errorList; } }

		/// <summary>
		/// Header
		/// </summary>
		private string caption;

		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		/// <summary>
		/// Error message
		/// </summary>
		private string message;

		/// <summary>
		/// Gets the error message
		/// </summary>
		public string Message { get { return message; } }

		private string source;

		public string Source
		{
			get { return source; }
			set { source = value; }
		}

		/// <summary>
		/// Error level of errorItem
		/// </summary>
		public enum Level
		{
			/// <summary>
			/// Message is an error message
			/// </summary>
			Error,
			/// <summary>
			/// Message is an information
			/// </summary>
			Information,
			/// <summary>
			/// Message is a warning
			/// </summary>
			Warning,
			/// <summary>
			/// Message is no application message
			/// </summary>
			NA
		}

		/// <summary>
		/// Error level of errorItem
		/// </summary>
		private Level errorLevel;

		public Level ErrorLevel
		{
			get { return errorLevel; }
			set { errorLevel = value; }
		}


		/// <summary>
		/// Tag for external usage
		/// </summary>
		private object tag;

		/// <summary>
		/// Tag for external usage
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Gets the error count of this item (incl. its sub items)
		/// </summary>
		public int Count
		{
			get
			{
				int errorCount = 0;
				GetNumberOfErrors(ref errorCount);
				return errorCount;
			}
		}

		/// <summary>
		/// Output type of errorItem
		/// </summary>
		[FlagsAttribute]
		public enum OutputType
		{
			/// <summary>
			/// error messages should be routed to the log window
			/// </summary>
			Log = 1,
			/// <summary>
			/// error messages should be routed to the state field
			/// </summary>
			State = 2,
			/// <summary>
			/// error messages should be routed to the Gui device dialog
			/// </summary>
			Dialog = 4
		}

		/// <summary>
		/// Output type of errorItem
		/// </summary>
		private OutputType errorOutputType;

		public OutputType ErrorOutputType
		{
			get { return errorOutputType; }
			set { errorOutputType = value; }
		}

		private string errorCode;

		public string ErrorCode
		{
			get { return errorCode; }
			set { errorCode = value; }
		}

		/// <summary>
		/// Creates an ErrorItem
		/// </summary>
		public ErrorItem(string message)
		{
			this.message = message;
		}

		public ErrorItem(string message, string errorCode)
		{
			this.message = message;
			this.errorCode = errorCode;
		}

		/// <summary>
		/// Creates an ErrorItem
		/// </summary>
		public ErrorItem(Level errorLevel)
		{
			this.errorLevel = errorLevel;
			this.message = string.Empty;
		}

		/// <summary>
		/// Create an ErrorItem
		/// </summary>
		public ErrorItem(string caption,string message,string source,Level errorLevel,object tag,OutputType outputType)
		{
			this.Caption = caption;
			this.message = message;
			this.Source = source;
			this.ErrorLevel = errorLevel;
			this.Tag = tag;
			this.ErrorOutputType = outputType;
		}

		/// <summary>
		/// "+" operator overloading
		/// </summary>
		/// <param name="first">First operand</param>
		/// <param name="second">Second operand</param>
		/// <returns>Resulting operation</returns>
		public static ErrorItem operator +(ErrorItem first, ErrorItem second)
		{
			// Check if an error message has been set
			if (second != null && second.IsErrorSet())
			{
				if (first == null)
				{
					return second;
				}
				else
				{
					// Check if first operator has already an error entry
					// if not create a new entry in case of a while loop
					if (first.message == null)
						return second;

					if (first.errorList == null)
						first.errorList = new ArrayList();

					first.errorList.Add(second);
					return first;
				}
			}

			return first;
		}

		/// <summary>
		/// Boolean operator overloading
		/// For example: if (errorBox) { ... }
		/// </summary>
		/// <param name="errorBox">Object to check</param>
		/// <returns>True if an error is set</returns>
		public static implicit operator bool(ErrorItem errorBox)
		{
			if (errorBox == null)
				return false;
			else
				return errorBox.IsErrorSet();
		}

		/// <summary>
		/// Checks if an error is set
		/// </summary>
		/// <returns>true, if an error is set</returns>
		public bool IsErrorSet()
		{
			// Only null means unset; an empty Message still counts as an error.
			return (!(Message == null));
		}

		/// <summary>
		/// Calculates the number of errors
		/// </summary>
		/// <param name="errorCount">Number of errors counted so far</param>
		private void GetNumberOfErrors(ref int errorCount)
		{
			// Increment
			errorCount++;
			// Subitems
			if (errorList != null)
			{
				foreach(ErrorItem itr in errorList)
				{
					if (itr != null)
					{
						itr.GetNumberOfErrors(ref errorCount);
					}
				}
			}
		}
	}
}
