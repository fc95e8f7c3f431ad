/*
 * Holds one alert as a plain mutable record: code, message, expiration type and note as text, plus
 * an optional expiration time and duration, each behind a get/set property.
 */
using System;
using System.Xml.Serialization;

namespace ObnoBex
{
	public class AlertCode
	{
		private string code;
		private string message;
		private Nullable<DateTime> expiration;
		private string expirationType;
		private Nullable<int> duration;
		private string note;

		public string Code
		{
			get { return code; }
			set { code = value; }
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		public Nullable<DateTime> Expiration
		{
			get { return expiration; }
			set { expiration = value; }
		}

		public string ExpirationType
		{
			get { return expirationType; }
			set { expirationType = value; }
		}

		public Nullable<int> Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		public string Note
		{
			get { return note; }
			set { note = value; }
		}

		/// <summary>
		/// Strings start empty rather than null and the two nullable values start unset, so a new
		/// instance has no expiration or duration.
		/// </summary>
		public AlertCode()
		{
			this.Code = string.Empty;
			this.Message = string.Empty;
			this.Expiration = null;
			this.ExpirationType = string.Empty;
			this.Duration = null;
			this.Note = string.Empty;
		}
	}
}
