/*
 * Turns one raw scanned record into public static text fields and returns a bit mask of what was
 * missing. ParseRecord clears shared state, unwraps input that starts with either byte marker
 * through DecodeSubstitution or DecryptDes, and then runs the ParseType routine whose string-table
 * prefix starts the text. That routine fills the output fields and leaves raw dates in
 * BirthDateBuffer and ExpirationDateBuffer and a name line in LineBuffer. ParseRecord then
 * normalizes the dates and splits the name line with DetectDelimiter and SplitFields before
 * ReplaceCommas runs. Since all buffers and results are static, calls must not overlap and results
 * must be read before the next call.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace RecordParsing
{
	class RecordParser
	{
		/// <summary>
		/// Terminator byte for every fixed buffer. CleanText, BytesToString and the date checks
		/// treat the first zero byte as the end of the text, and a zero at index 0 means the field
		/// was not found.
		/// </summary>
		public static byte NullByte = 0;
		
		/// <summary>
		/// Output fields. ParseRecord resets each one to an empty string before parsing, so a field
		/// the chosen routine never touches reads as empty rather than null or stale. ReplaceCommas
		/// later turns any comma in them into a space.
		/// </summary>
		public static string
		LicenseNumber,
		ExpirationDate,
		ZipCode,
		IssueDate,
		ValidUntil,
		Gender,
		SerialNumberText,
		PlaceOfBirth,
		CountryCode,
		PersonalNumber,
		OccupationCode,
		ReferenceCode,
		CheckValue,
		YearText,
		FirstLine,
		SecondLine,
		DocumentClass,
		City;
		/// <summary>
		/// Shared work buffers. DecodedBuffer is replaced by the 2000-byte arrays that
		/// DecodeSubstitution and DecryptDes return. LineBuffer holds the raw name line, and
		/// SplitFields refuses arrays longer than its 40 bytes. The date buffers hold a raw date,
		/// rewritten in place into eight year-first characters wherever a conversion runs. The two
		/// check buffers receive a four-character year and a four-character remainder, each ended
		/// by a zero.
		/// </summary>
		public static byte[] 
		DecodedBuffer = new byte[2000],//Входной буфер 2000
		LineBuffer = new byte[40],
		BirthDateBuffer = new byte[15],
		ExpirationDateBuffer = new byte[15],
		CheckBufferOne = new byte[5],
		CheckBufferTwo = new byte[5];
		/// <summary>
		/// Separator chosen by DetectDelimiter for the current LineBuffer. Every SplitFields call
		/// in ParseRecord passes it back in, and the line-patching steps write it into LineBuffer
		/// to create an extra split point.
		/// </summary>
		public static char 
		Delimiter;
		/// <summary>
		/// Bit mask returned by ParseRecord: 1 license number, 2 names, 4 address, 8 document
		/// number, 16 state, 32 zip code, 64 issue date, 128 valid-until, 256 gender, 512
		/// expiration date, 1024 birth date, 2048 unrecognized. Each ParseType routine zeroes it
		/// and ORs in its own bits, and ParseRecord adds date and name bits afterwards. Example: a
		/// record that lacks only the zip code and gender returns 32 | 256 = 288.
		/// </summary>
		public static int 
		ResultFlags = 0;
		public static string
		RawText = "",
		State,
		DocumentNumber,
		Address,
		LastName,
		MiddleName,
		FirstName,
		NameSuffix;
		/// <summary>
		/// True while no parser has accepted the record. ParseRecord sets it before dispatch and
		/// each matching prefix clears it. ParseTypeD, ParseTypeE, ParseTypeG, ParseTypeH and
		/// DecryptDes set it again when they reject the data. If it is still set after all prefix
		/// tests, ParseRecord returns 2048.
		/// </summary>
		public static bool
		IsInvalid;
		/// <summary>
		/// Scratch values shared by ParseRecord, ParseTypeD and ParseTypeG. They hold the cleaned
		/// text of whichever buffer was last measured and its length, and are only meaningful right
		/// after they are set.
		/// </summary>
		private static int 
		fieldLength = 0;
		private static string 
		fieldText;
		
		//Анализ сообщения
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ParseRecord(byte[] data)
		{
			// Every output string is reset first. Fields the selected routine never reaches then
			// come back empty, and ReplaceCommas at the end can call Replace on all of them
			// without meeting null.
			State="";DocumentNumber="";Address="";LastName="";MiddleName="";FirstName="";
			NameSuffix="";LicenseNumber="";ExpirationDate="";FirstLine="";SecondLine="";ZipCode="";
			IssueDate="";ValidUntil="";Gender="";SerialNumberText="";PlaceOfBirth="";CheckValue="";
			ReferenceCode="";CountryCode="";PersonalNumber="";OccupationCode="";YearText="";DocumentClass="";City="";
			
			// Zeroing these buffers matters because later steps test index 0 against NullByte to
			// decide whether a routine stored a birth date, an expiration date or a name line.
			Array.Clear(DecodedBuffer, 0, DecodedBuffer.Length);
			Array.Clear(LineBuffer, 0, LineBuffer.Length);
			Array.Clear(BirthDateBuffer, 0, BirthDateBuffer.Length);
			Array.Clear(ExpirationDateBuffer, 0, ExpirationDateBuffer.Length);
			Array.Clear(CheckBufferTwo, 0, CheckBufferTwo.Length);
			Array.Clear(CheckBufferOne, 0, CheckBufferOne.Length);
			int i =0;
			RawText="";
			ResultFlags=0;
			// Starts as rejected. Only a matching prefix below clears it, so input that matches no
			// prefix ends with result 2048.
			IsInvalid=true;
			// ASCII decoding keeps one character per byte, so an index found in RawText is the
			// same offset in the byte array. Every ParseType routine depends on this when it
			// searches the text but copies from the bytes.
			RawText =new ASCIIEncoding().GetString(data, 0, data.Length);
			// Both markers are turned into strings with the same ASCII decoder as RawText, so the
			// StartsWith tests compare like with like.
			byte[] encryptedMarker = new byte[]{0xE7, 0x4A, 0x6C, 0x57, 0x1F, 0x55, 0x65, 0xDE};
			string encryptedPrefix = new ASCIIEncoding().GetString(encryptedMarker, 0, encryptedMarker.Length);
			byte[] encodedMarker = new byte[]{0x40, 0x0A, 0x1C, 0x0D, 0x41, 0x4E, 0x53, 0x49, 0x20, 0x36, 0x33, 0x36, 0x30, 0x33, 0x35};
			string encodedPrefix= new ASCIIEncoding().GetString(encodedMarker, 0, encodedMarker.Length);
			
			bool isEncrypted = RawText.StartsWith(encryptedPrefix);
			bool isEncoded = RawText.StartsWith(encodedPrefix);
			
			// The substitution marker alone is not enough: string-table entry 1030 must also
			// appear, because DecodeSubstitution starts decoding at its first occurrence. Without
			// it the record falls through to the plain path.
			if(isEncoded && RawText.IndexOf(Localization.StringTable.Get(1030)) == -1)
			{
				isEncoded = false;
			}
			
			if(isEncoded)
			{
				// DecodedBuffer becomes a new 2000-byte array here. RawText is rebuilt from it and
				// stops at data.Length bytes or at the first zero byte.
				DecodedBuffer = DecodeSubstitution(data);
				RawText = BytesToString(DecodedBuffer, data.Length);
			}
			
			if(isEncrypted)
			{
				// When decryption throws, DecryptDes returns zeros and sets IsInvalid. RawText
				// then becomes empty, no prefix below matches, and the call ends with 2048.
				DecodedBuffer = DecryptDes(data);
				RawText = BytesToString(DecodedBuffer, data.Length);
			}
			
			if (!isEncrypted && !isEncoded)
			{
				// Plain records are copied byte for byte, with zero bytes turned into spaces so
				// the zero-terminated readers do not stop in the middle of the record. RawText
				// keeps the original bytes.
				for (i = 0; i < (data.Length); i++)
					{
						DecodedBuffer[i] = data[i];
						if(DecodedBuffer[i] == NullByte)
						{
							DecodedBuffer[i] = 0x20;
						}
					}
			}
					
					// Every prefix test runs, not just the first match, so if two prefixes
					// matched, the later routine would overwrite the fields and ResultFlags.
					// ParseTypeC and ParseTypeE read fixed byte offsets and so take only the
					// buffer; the others also search the text.
					if (RawText.StartsWith(Localization.StringTable.Get(1040))
						|| RawText.StartsWith(Localization.StringTable.Get(1052)))
					{
						IsInvalid=false;
						ResultFlags = ParseTypeC(DecodedBuffer);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1064))
						|| RawText.StartsWith(Localization.StringTable.Get(1070)))
					{
						IsInvalid=false;
						ResultFlags = ParseTypeE(DecodedBuffer);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1076)))
					{
						IsInvalid = false;
						ResultFlags = ParseTypeB(DecodedBuffer, RawText);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1090)))
					{
						IsInvalid=false;
						ResultFlags = ParseTypeD(DecodedBuffer, RawText);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1098)))
					{
						IsInvalid=false;
						ResultFlags = ParseTypeG(DecodedBuffer, RawText);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1108)))
					{
						IsInvalid=false;
						ResultFlags=ParseTypeA(DecodedBuffer, RawText);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1114)))
					{
						IsInvalid=false;
						ResultFlags=ParseTypeH(DecodedBuffer, RawText);
					}
					if (RawText.StartsWith(Localization.StringTable.Get(1124)))
					{
						IsInvalid=false;
						ResultFlags=ParseTypeF(DecodedBuffer, RawText);
					}
					
					// Nothing accepted the record. The result is exactly 2048 with no other bits,
					// and the decoded buffer and RawText are wiped before returning.
					if (IsInvalid == true)
					{
						ResultFlags=2048;
						Array.Clear(DecodedBuffer, 0, DecodedBuffer.Length);
						RawText="";
						return ResultFlags;
					}
					
					// Birth date step. The branch is picked by State and by the shape of the date.
					// Each helper splits the date into a four-character year in CheckBufferOne and
					// a four-character remainder in CheckBufferTwo, and returns 1 unless the year
					// begins with "19", which sets bit 1024. Example: "03-12-1985" for the first
					// state goes through CheckYearPrefixDashed and gives "1985" and "0312".
					if (BirthDateBuffer[0] != NullByte)
					{
						fieldText= CleanText(BirthDateBuffer);
						// The length of the cleaned birth date lets the month-name branch below
						// skip dates that are already eight characters long.
						fieldLength=fieldText.Length;
						
						if(State.Equals(Localization.StringTable.Get(1158)) && BirthDateBuffer[2] == '-')
						{
							if (CheckYearPrefixDashed(BirthDateBuffer, CheckBufferOne, CheckBufferTwo) != 0)
							{
								ResultFlags = (ResultFlags | 1024);
							}
						}
						else if (State.Equals(Localization.StringTable.Get(1166)) && BirthDateBuffer[2] == '-')
						{
							if (CheckYearPrefixDashed(BirthDateBuffer, CheckBufferOne, CheckBufferTwo) != 0)
							{
								ResultFlags = (ResultFlags | 1024);
							}
						}
						else if(State.Equals(Localization.StringTable.Get(1174)))
						{
							// For this state, a date starting "19" is taken as year first and
							// anything else as year last. "19850312" gives year "1985" and
							// remainder "0312", and "03121985" gives the same pair through
							// CheckYearPrefixYearLast.
							if(BirthDateBuffer[0] == '1' && BirthDateBuffer[1] == '9')
							{
								if (CheckYearPrefixYearFirst(BirthDateBuffer, CheckBufferOne, CheckBufferTwo) != 0)
								{
									ResultFlags = (ResultFlags | 1024);
								}
							}
							else if (CheckYearPrefixYearLast(BirthDateBuffer, CheckBufferOne, CheckBufferTwo) != 0)
							{
								ResultFlags = (ResultFlags | 1024);
							}
						}
						else if(State.Equals(Localization.StringTable.Get(1182)) && fieldLength != 8)
						{
							if (SplitMonthNameDate(BirthDateBuffer, CheckBufferOne, CheckBufferTwo, 3, 0, 7) != 0)
							{
								ResultFlags = (ResultFlags | 1024);
							}
						}
						else if (BirthDateBuffer[0] == '1' && BirthDateBuffer[1] == '9')
						{
							if (CheckYearPrefixYearFirst(BirthDateBuffer, CheckBufferOne, CheckBufferTwo) != 0)
							{
								ResultFlags = (ResultFlags | 1024);
							}
						}
						else if (CheckYearPrefixYearLast(BirthDateBuffer, CheckBufferOne, CheckBufferTwo) != 0)
						{
							ResultFlags = (ResultFlags | 1024);
						}
					}
					// These are copied out whether or not a birth date existed. With no date, the
					// check buffers are still zero from the reset, so both strings come out empty.
					FirstLine = CleanText(CheckBufferOne);
					SecondLine = CleanText(CheckBufferTwo);
				
				
					// Expiration step. Unlike the birth date, this buffer is rewritten in place
					// into year-first order, and a failed conversion sets bit 512. "12-31-2025"
					// through ConvertDashedDate becomes "20251231". "12312025" through
					// ConvertYearLastDate becomes the same, and succeeds because the moved year
					// starts "20".
					if (ExpirationDateBuffer[0] != NullByte)
					{
						fieldText= CleanText(ExpirationDateBuffer);
						fieldLength=fieldText.Length;
						
						if(State.Equals(Localization.StringTable.Get(1158)) && ExpirationDateBuffer[2] == '-')
						{
							if (ConvertDashedDate(ExpirationDateBuffer, ExpirationDateBuffer) != 0)
							{
								ResultFlags = (ResultFlags | 512);
							}
						}
						else if (State.Equals(Localization.StringTable.Get(1166)) && ExpirationDateBuffer[2] == '-')
						{
							if (ConvertDashedDate(ExpirationDateBuffer, ExpirationDateBuffer) != 0)
							{
								ResultFlags = (ResultFlags | 512);
							}
						}
						else if (State.Equals(Localization.StringTable.Get(1174)))
						{
							// In this state the choice is keyed on the birth date's layout, not
							// the expiration date's. The expiration date is converted from
							// year-last form only when the birth date did not start "19".
							if(BirthDateBuffer[0] != '1' || BirthDateBuffer[1] != '9')
							{
								if (ConvertYearLastDate(ExpirationDateBuffer, ExpirationDateBuffer) != 0)
								{
									ResultFlags = (ResultFlags | 512);
								}
							}
						}
						else if (State.Equals(Localization.StringTable.Get(1190)))
						{
							// A date that already starts "19" or "20" is taken as year first and
							// left alone; anything else is converted from year-last order.
							if(ExpirationDateBuffer[0] != '1' || ExpirationDateBuffer[1] != '9')
							{
								if(ExpirationDateBuffer[0] != '2' || ExpirationDateBuffer[1] != '0')
								{
									if (ConvertYearLastDate(ExpirationDateBuffer, ExpirationDateBuffer) != 0)
									{
										ResultFlags = (ResultFlags | 512);
									}
								}
							}
						}
						else if(State.Equals(Localization.StringTable.Get(1182)) && fieldLength != 8)
						{
							// Month-name expiration dates use the same positions as the birth date
							// above, so "31-DEC-2025" becomes "20251231". On failure the buffer is
							// left as it was and bit 512 is set.
							if (ConvertMonthNameDate(ExpirationDateBuffer, ExpirationDateBuffer, 3, 0, 7) != 0)
							{
								ResultFlags = (ResultFlags | 512);
							}
						}
						else if (ExpirationDateBuffer[0] != '1' || ExpirationDateBuffer[1] != '9')
						{
							if (ExpirationDateBuffer[0] != '2' || ExpirationDateBuffer[1] != '0')
							{
								if (ConvertYearLastDate(ExpirationDateBuffer, ExpirationDateBuffer) != 0)
								{
									ResultFlags = (ResultFlags | 512);
								}
							}
						}
					}
					// The final text is kept only if it matches pattern 1198, the same pattern
					// ParseTypeH uses to validate its fields. Otherwise ExpirationDate is blank,
					// even when bit 512 was not set.
					ExpirationDate= CleanText(ExpirationDateBuffer);
					if(!Regex.Match(ExpirationDate,Localization.StringTable.Get(1198)).Success)
					{
						ExpirationDate="";
					}
					// For state 1182 with no license number found, one is built by joining the
					// expiration date, the birth year and the birth remainder, e.g. "20251231" +
					// "1985" + "0312".
					if (State.Equals(Localization.StringTable.Get(1182)) && LicenseNumber.Length == 0)
					{
						LicenseNumber = ExpirationDate + FirstLine + SecondLine;
					}
				
				// Name splitting needs both a captured line and a known State. A first split with
				// layout 0 always runs, and the state-specific calls below split the same line
				// again with another layout, each success overwriting the names. Bit 2 is only
				// ever added, so a failure on the first pass stays in the result even when a later
				// layout succeeds.
				if (LineBuffer[0] != 0 && State.Length != 0)
				{
						int splitResult;
						Delimiter =DetectDelimiter(LineBuffer);
						splitResult = SplitFields(LineBuffer, 0, Delimiter);
						if (splitResult == 1)
						{
							ResultFlags = (ResultFlags | 2);
						}
						
						if (State.Equals(Localization.StringTable.Get(1218)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if (splitResult == 1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						// For this state the layout depends on the separator: comma-separated
						// lines use layout 3, all others layout 2.
						if (State.Equals(Localization.StringTable.Get(1166)))
						{
						    if(Delimiter == ',')
						    {
							    splitResult = SplitFields(LineBuffer, 3, Delimiter);
							    if (splitResult == 1)
							    {
								    ResultFlags = (ResultFlags | 2);
							    }
							}
							else
							{
							    splitResult = SplitFields(LineBuffer, 2, Delimiter);
							    if (splitResult == 1)
							    {
								    ResultFlags = (ResultFlags | 2);
							    }
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1226)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if (splitResult == 1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1234)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1242)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1250)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1190)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1258)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1266)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1274)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						// Inserts an extra separator by turning the first space at least two
						// characters after the existing separator into one. Example: in "AAA,BBB
						// CCC" the ',' is at 3 and the search starts at 5, so the space at 7 is
						// replaced, giving "AAA,BBB,CCC" for layout 2.
						if (State.Equals(Localization.StringTable.Get(1282)))
						{
							string lineText=CleanText(LineBuffer);
							int delimiterPos=lineText.IndexOf(Delimiter);
							if(delimiterPos > 2)
							{
								int searchStart=delimiterPos + 2;
								int spacePos=lineText.IndexOf(' ',searchStart);
								if(spacePos != -1)
								{
									LineBuffer.SetValue((byte)Delimiter,spacePos);
								}
							}
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1290)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1298)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1306)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1314)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1322)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1330)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1338)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						// The patch applies only when a space directly follows the separator. In
						// "AAAA, BBB CCC" the ',' is at 4 and the first space at 5, so the search
						// restarts at 7 and the space at 9 becomes a separator. That gives "AAAA,
						// BBB,CCC" before layout 0.
						if (State.Equals(Localization.StringTable.Get(1346)))
						{
							string monthLineText=CleanText(LineBuffer);
							int monthDelimiterPos=monthLineText.IndexOf(Delimiter);
							if(monthDelimiterPos > 2 )
							{
								int firstSpace=monthLineText.IndexOf(' ');
								if(firstSpace == monthDelimiterPos + 1)
								{
									firstSpace+=2;
									int nextSpace=monthLineText.IndexOf(' ',firstSpace);
									if(nextSpace != -1)
									{
										LineBuffer.SetValue((byte)Delimiter,nextSpace);
									}
								}
							}
							splitResult = SplitFields(LineBuffer, 0, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1354)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1362)))
						{
							splitResult = SplitFields(LineBuffer, 1, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1370)))
						{
							splitResult = SplitFields(LineBuffer, 0, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						// Same patch as the block above, followed by layout 2 instead of layout 0.
						if (State.Equals(Localization.StringTable.Get(1378)))
						{
							string spacedLineText=CleanText(LineBuffer);
							int spacedDelimiterPos=spacedLineText.IndexOf(Delimiter);
							if(spacedDelimiterPos > 2 )
							{
								int spaceStart=spacedLineText.IndexOf(' ');
								if(spaceStart == spacedDelimiterPos + 1)
								{
									spaceStart+=2;
									int spaceEnd=spacedLineText.IndexOf(' ',spaceStart);
									if(spaceEnd  != -1)
									{
										LineBuffer.SetValue((byte)Delimiter,spaceEnd );
									}
								}
							}
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						if (State.Equals(Localization.StringTable.Get(1174)))
						{
							splitResult = SplitFields(LineBuffer, 2, Delimiter);
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
						
						// A space-separated line uses layout 1, and any other separator uses
						// layout 2.
						if (State.Equals(Localization.StringTable.Get(1386)))
						{
							if(Delimiter == ' ')
							{
								splitResult = SplitFields(LineBuffer, 1, Delimiter);
							}
							else
							{
								splitResult = SplitFields(LineBuffer, 2, Delimiter);
							}
							if(splitResult==1)
							{
								ResultFlags = (ResultFlags | 2);
							}
						}
				}
				// Without a State, the line is split once with layout 1, whose first field is the
				// last name.
				if (LineBuffer[0] != 0 && State.Length == 0)
				{
						int splitResult;
						Delimiter =DetectDelimiter(LineBuffer);
						splitResult = SplitFields(LineBuffer, 1, Delimiter);
						if (splitResult == 1)
						{
							ResultFlags = (ResultFlags | 2);
						}
				}
			
			// Runs last so that commas used as separators, or found inside values, never reach
			// callers.
			ReplaceCommas();
			return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static void ReplaceCommas()
		{
					// Covers the name, address, date and code fields. DocumentClass,
					// SerialNumberText and PlaceOfBirth are not listed and keep any commas. Every
					// listed field must be non-null, which the reset at the start of ParseRecord
					// ensures.
					State=State.Replace(',', ' ');
					DocumentNumber=DocumentNumber.Replace(',', ' ');
					Address=Address.Replace(',', ' ');
					LastName=LastName.Replace(',', ' ');
					MiddleName=MiddleName.Replace(',', ' ');
					LicenseNumber = LicenseNumber.Replace(',', ' ');
					ExpirationDate = ExpirationDate.Replace(',', ' ');
					FirstLine = FirstLine.Replace(',', ' ');
					SecondLine = SecondLine.Replace(',', ' ');
					ZipCode = ZipCode.Replace(',', ' ');
					FirstName=FirstName.Replace(',', ' ');
					NameSuffix=NameSuffix.Replace(',', ' ');
					CountryCode = CountryCode.Replace(',', ' ');
					CheckValue = CheckValue.Replace(',', ' ');
					ReferenceCode = ReferenceCode.Replace(',', ' ');
					Gender = Gender.Replace(',', ' ');
					IssueDate = IssueDate.Replace(',', ' ');
					OccupationCode = OccupationCode.Replace(',', ' ');
					PersonalNumber = PersonalNumber.Replace(',', ' ');
					ValidUntil = ValidUntil.Replace(',', ' ');
					City = City.Replace(',', ' ');
					YearText = YearText.Replace(',', ' ');
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static int ParseTypeA(byte[] data, string text)
		{
			// Tag-driven layout. The separator is the record's second byte, and each field is
			// found by searching the text for the separator plus a tag string, or for a bare tag.
			// The value starts four characters after a separator-prefixed match, or three after a
			// bare one, and runs to the next separator, cut to the field buffer's size. Example: a
			// match at 100 starts the value at 104, and a next separator at 112 gives 8 bytes. For
			// most fields, a missing closing separator or an empty value leaves the field empty.
			ResultFlags = 0;
			int i = 0;
					int n, q, w;
					char separator = (char)data[1];
					// State values that count as standard. Membership sets DocumentClass and
					// chooses which occupation table below is used.
					string[] standardStates = new string[] { Localization.StringTable.Get(1182), 
					Localization.StringTable.Get(1226),
					Localization.StringTable.Get(1394), 
					Localization.StringTable.Get(1402), 
					Localization.StringTable.Get(1410), 
					Localization.StringTable.Get(1418),
					Localization.StringTable.Get(1426), 
					Localization.StringTable.Get(1434),
					Localization.StringTable.Get(1338), 
					Localization.StringTable.Get(1442),
					Localization.StringTable.Get(1450), 
					Localization.StringTable.Get(1458), 
					Localization.StringTable.Get(1466) };
					bool isStandard= false;
					
					byte[] licenseBuf=new byte[25];
					// A missing license tag sets bit 1. A found tag with an empty value leaves the
					// number empty without setting the bit.
					n=text.IndexOf(Localization.StringTable.Get(1474));
					if(n != -1)
					{
						n+=3;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > licenseBuf.Length)
						{
							w=licenseBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,licenseBuf,0,w);
							
							LicenseNumber=CleanText(licenseBuf);
						}
					}
					else
					{
						ResultFlags |= 1;
					}
					
					byte[] addressBuf=new byte[80];
					// Address, document number, state, zip code and issue date each try a primary
					// tag and then a fallback tag. Each sets its bit only when both attempts leave
					// the field empty.
					n=text.IndexOf(separator+Localization.StringTable.Get(1484));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > addressBuf.Length)
						{
							w=addressBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,addressBuf,0,w);
							
							Address=CleanText(addressBuf);
						}
					}
					if(Address.Length == 0 )
					{
						n=text.IndexOf(separator+Localization.StringTable.Get(1494));
						if(n != -1)
						{
							n+=4;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > addressBuf.Length)
							{
								w=addressBuf.Length;
							}
							if(q != -1 && w !=0)
							{
								Array.Copy(data,n,addressBuf,0,w);
								
								Address=CleanText(addressBuf);
							}
						}
					}
					if(Address.Length == 0)
					{
						ResultFlags |= 4;
					}
					
					byte[] cityBuf=new byte[40];
					// City has no fallback tag and no bit of its own.
					n=text.IndexOf(separator+Localization.StringTable.Get(1504));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > cityBuf.Length)
						{
							w=cityBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,cityBuf,0,w);
							
							City=CleanText(cityBuf);
						}
					}
				
					byte[] numberBuf=new byte[25];
					n=text.IndexOf(separator+Localization.StringTable.Get(1514));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > numberBuf.Length)
						{
							w=numberBuf.Length;
						}
						if(q != -1 && w!=0)
						{
							Array.Copy(data,n,numberBuf,0,w);
							DocumentNumber = CleanText(numberBuf);
						}
					}
					if(DocumentNumber.Length == 0)
					{
						n=text.IndexOf(separator+Localization.StringTable.Get(1524));
						if(n != -1)
						{
							n+=4;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > numberBuf.Length)
							{
								w=numberBuf.Length;
							}
							if(q != -1 && w!=0)
							{
								Array.Copy(data,n,numberBuf,0,w);
								DocumentNumber = CleanText(numberBuf);
							}
						}
					}
					if(DocumentNumber.Length == 0)
					{
						ResultFlags |= 8;
					}
					// State is capped at five bytes, and the state overrides at the end of this
					// routine can replace it.
					byte[] stateBuf=new byte[5];
					n=text.IndexOf(separator+Localization.StringTable.Get(1534));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > stateBuf.Length)
						{
							w=stateBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,stateBuf,0,w);
							State = CleanText(stateBuf);
						}
					}
					if(State.Length == 0)
					{
						n=text.IndexOf(separator+Localization.StringTable.Get(1544));
						if(n != -1)
						{
							n+=4;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > stateBuf.Length)
							{
								w=stateBuf.Length;
							}
							if(q != -1 && w !=0)
							{
								Array.Copy(data,n,stateBuf,0,w);
								State = CleanText(stateBuf);
							}
						}
					}
					if(State.Length == 0)
					{
						ResultFlags |= 16;
					}
					// An empty State never matches the list, so records without a state get the
					// non-standard class from entry 1564.
					if(State.Length != 0)
					{
						for(n =0; n<standardStates.Length; n++)
						{
							string stateName = standardStates[n];
							if (stateName == State)
							{
								isStandard = true;
							}
						}
					}
					if(isStandard)
					{
						DocumentClass = Localization.StringTable.Get(1554);
					}
					else
					{
						DocumentClass = Localization.StringTable.Get(1564);
					}
					byte[] zipBuf=new byte[12];
					n=text.IndexOf(separator+Localization.StringTable.Get(1574));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > zipBuf.Length)
						{
							w=zipBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,zipBuf,0,w);
							
							ZipCode=CleanText(zipBuf);
						}
					}
					if(ZipCode.Length == 0)
					{
						n=text.IndexOf(separator+Localization.StringTable.Get(1584));
						if(n != -1)
						{
							n+=4;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > zipBuf.Length)
							{
								w=zipBuf.Length;
							}
							if(q != -1 && w !=0)
							{
								Array.Copy(data,n,zipBuf,0,w);
								
								ZipCode=CleanText(zipBuf);
							}
						}
					}
					if(ZipCode.Length == 0)
					{
					ResultFlags |= 32;
					}
					
					
					byte[] issueBuf=new byte[6];
					n=text.IndexOf(separator+Localization.StringTable.Get(1594));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > issueBuf.Length)
						{
							w=issueBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,issueBuf,0,w);
							
							IssueDate=CleanText(issueBuf);
						}
					}
					if(IssueDate.Length == 0)
					{
					n=text.IndexOf(separator+Localization.StringTable.Get(1604));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > issueBuf.Length)
						{
							w=issueBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,issueBuf,0,w);
							
							IssueDate=CleanText(issueBuf);
						}
					}
					}
					if(IssueDate.Length == 0)
					{
						ResultFlags |= 64;
					}
				
					// The year field must be exactly eight characters, or it is blanked. If the
					// first half does not start with string 1624 or 1632, the halves swap, so
					// "ABCDEFGH" becomes "EFGHABCD".
					byte[] yearBuf=new byte[12];
					n=text.IndexOf(Localization.StringTable.Get(1614));
					if(n != -1)
					{
						n+=3;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > yearBuf.Length)
						{
							w=yearBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,yearBuf,0,w);
							
							YearText=CleanText(yearBuf);
						}
						if(YearText.Length == 8)
						{
							string firstHalf=YearText.Substring(0,4);
							string secondHalf=YearText.Substring(4,4);
							if(!firstHalf.StartsWith(Localization.StringTable.Get(1624)) && !firstHalf.StartsWith(Localization.StringTable.Get(1632)))
							{
								YearText=secondHalf+firstHalf;
							}
						}
						else
						{
							YearText="";
						}
					}
					
				// PersonalNumber, the check values, the reference codes and the country codes skip
				// the empty-value test. A negative length, from a missing closing separator, is
				// replaced by the full buffer size. For a tag at 200 with no separator after it, w
				// is -205 and 12 bytes are copied.
				byte[] personalBuf=new byte[12];
				n=text.IndexOf(separator+Localization.StringTable.Get(1640));
				if(n != -1)
				{
					n+=4;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > personalBuf.Length || w < 0)
					{
						w=personalBuf.Length;
					}
					Array.Copy(data,n,personalBuf,0,w);
					
					PersonalNumber=CleanText(personalBuf);
				}
				byte[] checkBuf=new byte[8];
				n=text.IndexOf(separator+Localization.StringTable.Get(1650));
				if(n != -1)
				{
					n+=4;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > checkBuf.Length || w < 0)
					{
						w=checkBuf.Length;
					}
					Array.Copy(data,n,checkBuf,0,w);
					CheckValue=CleanText(checkBuf);
				}
				// The bare-tag search runs second and overwrites CheckValue whenever it finds its
				// tag. The same order holds for ReferenceCode and CountryCode below.
				byte[] checkBufAlt=new byte[8];
				n=text.IndexOf(Localization.StringTable.Get(1660));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > checkBuf.Length || w < 0)
					{
						w=checkBuf.Length;
					}
					Array.Copy(data,n,checkBufAlt,0,w);
					CheckValue=CleanText(checkBufAlt);
				}
				byte[] referenceBuf=new byte[8];
				n=text.IndexOf(separator+Localization.StringTable.Get(1670));
				if(n != -1)
				{
					n+=4;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > referenceBuf.Length || w < 0)
					{
						w=referenceBuf.Length;
					}
					Array.Copy(data,n,referenceBuf,0,w);
					ReferenceCode=CleanText(referenceBuf);
				}
				byte[] referenceBufAlt=new byte[8];
				n=text.IndexOf(Localization.StringTable.Get(1680));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > referenceBuf.Length || w < 0)
					{
						w=referenceBuf.Length;
					}
					Array.Copy(data,n,referenceBufAlt,0,w);
					ReferenceCode=CleanText(referenceBufAlt);
				}
				byte[] countryBuf=new byte[8];
				n=text.IndexOf(separator+Localization.StringTable.Get(1690));
				if(n != -1)
				{
					n+=4;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > countryBuf.Length || w < 0)
					{
						w=countryBuf.Length;
					}
					Array.Copy(data,n,countryBuf,0,w);
					CountryCode=CleanText(countryBuf);
				}
				byte[] countryBufAlt=new byte[8];
				n=text.IndexOf(Localization.StringTable.Get(1700));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > countryBuf.Length || w < 0)
					{
						w=countryBuf.Length;
					}
					Array.Copy(data,n,countryBufAlt,0,w);
					CountryCode=CleanText(countryBufAlt);
				}
				
				// Occupation first comes from a single digit after tag 1710, looked up in the
				// table for the document class. Digit '3' gives 65 for a standard state and 145
				// otherwise, and a non-digit gives an empty code. A separator-tagged occupation
				// field found afterwards replaces it.
				byte[] occupationBuf=new byte[6];
				int codeDigit=0;
				int codeValue=0;
				n=text.IndexOf(Localization.StringTable.Get(1710));
				if(n != -1)
				{
					n+=3;
					byte codeByte=data[n];
					if(47< codeByte && codeByte < 58)
					{
							codeDigit= codeByte-0x30;
							if(isStandard)
							{
							  if(codeDigit==0){codeValue=31;}
							  if(codeDigit==1){codeValue=38;}
							  if(codeDigit==2){codeValue=52;}
							  if(codeDigit==3){codeValue=65;}
							  if(codeDigit==4){codeValue=78;}
							  if(codeDigit==5){codeValue=93;}
							  if(codeDigit==6){codeValue=107;}
							  if(codeDigit==7){codeValue=120;}
							  if(codeDigit==8){codeValue=136;}
							  if(codeDigit==9){codeValue=146;}
							  OccupationCode=codeValue.ToString();
							}
							
							if(!isStandard)
							{
							  if(codeDigit==0){codeValue=70;}
							  if(codeDigit==1){codeValue=85;}
							  if(codeDigit==2){codeValue=115;}
							  if(codeDigit==3){codeValue=145;}
							  if(codeDigit==4){codeValue=175;}
							  if(codeDigit==5){codeValue=205;}
							  if(codeDigit==6){codeValue=235;}
							  if(codeDigit==7){codeValue=265;}
							  if(codeDigit==8){codeValue=300;}
							  if(codeDigit==9){codeValue=321;}
							  OccupationCode=codeValue.ToString();
							}
					}
					else
					{
						OccupationCode="";
					}
				}
				
					n=text.IndexOf(separator+Localization.StringTable.Get(1720));
					if(n == -1)
					{
						n=text.IndexOf(separator+Localization.StringTable.Get(1730));
					}
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > occupationBuf.Length)
						{
							w=occupationBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,occupationBuf,0,w);
							
							OccupationCode=CleanText(occupationBuf);
						}
					}
					// ValidUntil uses TrimAtControl, which stops at the first control byte rather
					// than turning it into a space, so a value followed by a line break loses the
					// break and everything after it. A missing tag sets bit 128.
					byte[] validBuf=new byte[12];
					n=text.IndexOf(separator+Localization.StringTable.Get(1740));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > validBuf.Length || w <0)
						{
							w=validBuf.Length;
						}
						Array.Copy(data,n,validBuf,0,w);
						ValidUntil=TrimAtControl(validBuf);
					}
					else
					{
						ResultFlags |= 128;
					}
					
				// Gender is read from the first value byte: '1' or 'M' gives string 1760, '2' or
				// 'F' gives string 1766, and anything else gives an empty string. Only a missing
				// tag sets bit 256.
				byte[] genderBuf=new byte[2];
				n=text.IndexOf(Localization.StringTable.Get(1750));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > genderBuf.Length)
					{
						w=genderBuf.Length;
					}
					if(q != -1 && w !=0)
					{
						Array.Copy(data,n,genderBuf,0,w);
						
						if(genderBuf[0] == '1' )
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0] == '2')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else if(genderBuf[0] == 'M')
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0] == 'F')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else
						{
							Gender = "";
						}
					}
				}
				else
				{
					ResultFlags |= 256;
				}
			
			    // The expiration and birth dates are copied raw into the shared date buffers, up
			    // to 15 bytes each, and ParseRecord converts them after this routine returns.
			    // Missing tags set bits 512 and 1024.
			    n=text.IndexOf(Localization.StringTable.Get(1772));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > ExpirationDateBuffer.Length)
					{
						w=ExpirationDateBuffer.Length;
					}
					if(q != -1 && w !=0)
					{
						Array.Copy(data,n,ExpirationDateBuffer,0,w);
					}
				}
				else
				{
					ResultFlags |= 512;
				}

				// The birth date may be the last field, so when no separator follows, the value
				// runs to the next carriage return instead.
				n=text.IndexOf(Localization.StringTable.Get(1782));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					if(q == -1)
					{
						q=text.IndexOf('\r',n);
					}
					w=q-n;
					if(w > BirthDateBuffer.Length)
					{
						w=BirthDateBuffer.Length;
					}
					if(q != -1 && w !=0)
					{
						Array.Copy(data,n,BirthDateBuffer,0,w);
					}
				}
				else
				{
					ResultFlags |= 1024;
				}

					byte[] middleNameBuf=new byte[20];
					byte[] nameLineBuf=new byte[80];
					byte[] lastNameBuf=new byte[20];
					byte[] firstNameBuf=new byte[20];
					byte[] suffixBuf=new byte[5];
					
					n = text.IndexOf(separator+Localization.StringTable.Get(1792));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > lastNameBuf.Length)
						{
							w=lastNameBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,lastNameBuf,0,w);
							LastName=CleanText(lastNameBuf);
						}
					}
					
					n = text.IndexOf(separator+Localization.StringTable.Get(1802));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > firstNameBuf.Length)
						{
							w=firstNameBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,firstNameBuf,0,w);
							FirstName=CleanText(firstNameBuf);
						}
					}
					
					
					n = text.IndexOf(separator+Localization.StringTable.Get(1812));
					if(n != -1)
					{
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > suffixBuf.Length)
						{
							w=suffixBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,suffixBuf,0,w);
							NameSuffix=CleanText(suffixBuf);
						}
					}
					if(NameSuffix.Length == 0)
					{
						n = text.IndexOf(Localization.StringTable.Get(1822));
						if(n != -1)
						{
							n+=3;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > suffixBuf.Length)
							{
								w=suffixBuf.Length;
							}
							if(q != -1 && w !=0)
							{
								Array.Copy(data,n,suffixBuf,0,w);
								NameSuffix=CleanText(suffixBuf);
							}
						}
					}
					
					// The middle name tries the separator-prefixed tag and then the bare tag. Tag
					// 1842 then overrides whatever was found, and if that leaves the name empty,
					// the bare tag is tried once more.
					i=text.IndexOf(separator+Localization.StringTable.Get(1832));
					if(i!=-1)
					{
						n =text.IndexOf(separator+Localization.StringTable.Get(1832));
						n+=4;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > middleNameBuf.Length)
						{
							w=middleNameBuf.Length;
						}
						if(q != -1)
						{
							Array.Copy(data,n,middleNameBuf,0,w);
							
							MiddleName=CleanText(middleNameBuf);
						}
					}
					
					if(MiddleName.Length == 0)
					{
						i=text.IndexOf(Localization.StringTable.Get(1832));
						if(i!=-1)
						{
							n =text.IndexOf(Localization.StringTable.Get(1832));
							n+=3;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > middleNameBuf.Length)
							{
								w=middleNameBuf.Length;
							}
							if(q != -1)
							{
								Array.Copy(data,n,middleNameBuf,0,w);
								
								MiddleName=CleanText(middleNameBuf);
							}
						}
					}
					
					n =text.IndexOf(Localization.StringTable.Get(1842));
					if(n != -1)
					{
						n+=3;
						q=text.IndexOf(separator,n);
						w=q-n;
						if(w > middleNameBuf.Length)
						{
							w=middleNameBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,n,middleNameBuf,0,w);
							
							MiddleName=CleanText(middleNameBuf);
						}
					}
					
					if(MiddleName.Length == 0)
					{
						n =text.IndexOf(Localization.StringTable.Get(1832));
						if(n != -1)
						{
							n+=3;
							q=text.IndexOf(separator,n);
							w=q-n;
							if(w > middleNameBuf.Length)
							{
								w=middleNameBuf.Length;
							}
							if(q != -1 && w !=0)
							{
								Array.Copy(data,n,middleNameBuf,0,w);
								MiddleName=CleanText(middleNameBuf);
							}
						}
					}

					// Combined name field. Commas become spaces and the value is split with regex
					// pattern 1862. The first part becomes LastName and a non-empty second part
					// becomes FirstName, replacing the values from the separate tags above.
					i=text.IndexOf(Localization.StringTable.Get(1852));
					if(i!=-1)
					{
						i = text.IndexOf(Localization.StringTable.Get(1852));
						i+=3;
						q=text.IndexOf(separator,i);
						w=q-i;
						if(w > nameLineBuf.Length)
						{
							w=nameLineBuf.Length;
						}
						if(q != -1 && w !=0)
						{
							Array.Copy(data,i,nameLineBuf,0,w);
						}
						else
						{
							// An empty or unterminated combined name field returns at once, with
							// bit 2 toggled on, since no earlier step here sets it. This skips the
							// LineBuffer fallback and the state overrides that follow.
							return ResultFlags = (ResultFlags ^ 2);
						}
						  string nameLine=BytesToString(nameLineBuf, w);   
          			      nameLine = nameLine.Replace(',', ' ');
          			      string namePattern=Localization.StringTable.Get(1862);
          				  string[] nameParts=Regex.Split(nameLine,namePattern);
          				  int partCount=nameParts.Length;
          				  if(partCount==1)
          				  {
          					LastName=nameParts[0];
              			    LastName=LastName.Trim();
          				  }
          				  if(partCount >= 2)
          				  {
          				    LastName=nameParts[0];
              			    LastName=LastName.Trim();
              				if(!String.IsNullOrEmpty(nameParts[1]))
							{
							  FirstName=nameParts[1];
							  FirstName=FirstName.Trim();
							}
          				  }
					}
					
				// Only when neither a last nor a middle name was found does the raw line of tag
				// 1872 go into LineBuffer, at most 40 bytes, for ParseRecord to split. A missing
				// tag sets bit 2.
				if (LastName.Length == 0 && MiddleName.Length == 0)
				{
				n = text.IndexOf(Localization.StringTable.Get(1872));
				if(n != -1)
				{
					n+=3;
					q=text.IndexOf(separator,n);
					w=q-n;
					if(w > LineBuffer.Length)
					{
						w=LineBuffer.Length;
					}
					if(q != -1 && w !=0)
					{
						Array.Copy(data,n,LineBuffer,0,w);
					}
				}
				else
				{
					ResultFlags |= 2;
				}
				}
				// If string 1882 or 1908 appears anywhere, State is forced and the missing-state
				// bit 16 (0x10) is cleared. With both present, 1908 is applied last and wins.
				n = text.IndexOf(Localization.StringTable.Get(1882));
				if(n != -1)
				{
					State = Localization.StringTable.Get(1314);
					ResultFlags &= ~0x10;
				}
				n = text.IndexOf(Localization.StringTable.Get(1908));
				if(n != -1)
				{
					State =Localization.StringTable.Get(1190);
					ResultFlags &= ~0x10;
				}
			return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static int ParseTypeF(byte[] data, string text)
		{
			// Fields appear in a fixed order, each introduced by a tag, and every search starts
			// just after the previous tag. A value is the bytes from three past the previous tag
			// up to the next tag, with the length clamped between zero and the buffer size.
			// Example: a country tag at 10 and a check tag at 25 copy bytes 13 to 24. A missing
			// tag leaves its position at 0, so the next search restarts near the beginning. No bit
			// is ever set, so this routine always returns 0.
			ResultFlags = 0;
			int i,n,q,w,pos3,pos4,pos5,pos6,pos7,pos8,pos9,pos10,pos11;
			byte[] numberBuf=new byte[20];
			byte[] addressBuf=new byte[35];
			byte[] licenseBuf=new byte[15];
			byte[] zipBuf=new byte[10];
			byte[] countryBuf=new byte[20];
			byte[] checkBuf=new byte[20];
			byte[] referenceBuf=new byte[20];
			byte[] genderBuf=new byte[15];
			byte[] occupationBuf=new byte[5];
			byte[] issueBuf=new byte[5];
			byte[] lastNameBuf=new byte[20];
			byte[] middleNameBuf=new byte[35];
			byte[] suffixBuf=new byte[15];
			
			// State and DocumentClass are fixed for this layout.
			State= Localization.StringTable.Get(1934);
			DocumentClass= Localization.StringTable.Get(1564);
					
			q=text.IndexOf(Localization.StringTable.Get(1700));
			i=0;
			if(q != -1)
			{
			i=q;
			}
			n=text.IndexOf(Localization.StringTable.Get(1660),i+1);
			w=0;
			if(n != -1)
			{
				w=n;
				Array.Copy(data,i+3,countryBuf,0,Math.Max(0,Math.Min(w-(i+3),countryBuf.Length)));
				
				CountryCode = CleanText(countryBuf);
			}
			q=text.IndexOf(Localization.StringTable.Get(1680),w+1);
			pos3= 0;
			if(q != -1)
			{
			pos3 = q;
			Array.Copy(data,w+3,checkBuf,0,Math.Max(0,Math.Min(pos3-(w+3),checkBuf.Length)));
			
			CheckValue = CleanText(checkBuf);
			}
			q=text.IndexOf(Localization.StringTable.Get(1772),pos3+1);
			pos4= 0;
			if(q != -1)
			{
			pos4 = q;
			Array.Copy(data,pos3+3,referenceBuf,0,Math.Max(0,Math.Min(pos4-(pos3+3),referenceBuf.Length)));
			
			ReferenceCode = CleanText(referenceBuf);
			}
			pos5=text.IndexOf(Localization.StringTable.Get(1842),pos4+1);
			pos6=0;
			if(pos5 != -1)
			{
			pos6 = pos5;
			// The expiration bytes go raw into ExpirationDateBuffer for ParseRecord to convert.
			Array.Copy(data,pos4+3,ExpirationDateBuffer,0,Math.Max(0,Math.Min(pos6-(pos4+3),ExpirationDateBuffer.Length)));
			
			}
			q=text.IndexOf(Localization.StringTable.Get(1852),pos6+1);
			pos7=  0;
			if(q != -1)
			{
			pos7 = q;
			Array.Copy(data,pos6+3,middleNameBuf,0,Math.Max(0,Math.Min(pos7-(pos6+3),middleNameBuf.Length)));
			
			MiddleName = CleanText(middleNameBuf);
			}
			pos8=text.IndexOf(Localization.StringTable.Get(1822),pos7+1);
			pos9 = 0;
			if(pos8 != -1)
			{
			pos9 = pos8;
			Array.Copy(data,pos7+3,lastNameBuf,0,Math.Max(0,Math.Min(pos9-(pos7+3),lastNameBuf.Length)));
			
			LastName = CleanText(lastNameBuf);
			}
			q=text.IndexOf(Localization.StringTable.Get(1614),pos9+1);
			pos10= 0;
			if(q != -1)
			{
			pos10 = q;
			Array.Copy(data,pos9+3,suffixBuf,0,Math.Max(0,Math.Min(pos10-(pos9+3),suffixBuf.Length)));
			
			NameSuffix = CleanText(suffixBuf);
			}
			// The tag found here marks the birth date, whose value runs up to the gender tag.
			q=text.IndexOf(Localization.StringTable.Get(1782),pos10+1);
			pos11= 0;
			if(q != -1)
			{
			pos11 = q;
			}
			n=text.IndexOf(Localization.StringTable.Get(1750),pos11+1);
			pos8=0;
			if(n != -1)
			{
			pos8 = n;
			Array.Copy(data,pos11+3,BirthDateBuffer,0,Math.Max(0,Math.Min(pos8-(pos11+3),BirthDateBuffer.Length)));
			// The returned string is discarded. The call matters for its side effect, which turns
			// control bytes in BirthDateBuffer into spaces in place.
			CleanText(BirthDateBuffer);
			}
			q=text.IndexOf(Localization.StringTable.Get(1594),pos8+1);
			pos9=0;
			if(q != -1)
			{
			pos9 = q;
			Array.Copy(data,pos8+3,genderBuf,0,Math.Max(0,Math.Min(pos9-(pos8+3),genderBuf.Length)));
			Gender= CleanText(genderBuf);
			// Gender values starting with string 1064 map to 1760, and those starting with 1942
			// map to 1766. Other values stay as read.
			if(Gender.StartsWith(Localization.StringTable.Get(1064)))
				{
					Gender = Localization.StringTable.Get(1760);
				}
				
			if(Gender.StartsWith(Localization.StringTable.Get(1942)))
				{
					Gender = Localization.StringTable.Get(1766);
				}
			}
			pos10=text.IndexOf(Localization.StringTable.Get(1710),pos9+1);
			pos5=0;
			if(pos10 != -1)
			{
			pos5 = pos10;
			Array.Copy(data,pos9+3,issueBuf,0,Math.Max(0,Math.Min(pos5-(pos9+3),issueBuf.Length)));
			
			IssueDate = CleanText(issueBuf);
			}
			n = text.IndexOf(Localization.StringTable.Get(1484),pos5 + 1);
			pos6 = 0;
			if(n != -1)
			{
			pos6 = n;
			Array.Copy(data,pos5 + 3,occupationBuf,0,Math.Max(0,Math.Min(pos6-(pos5 + 3),occupationBuf.Length)));
			OccupationCode = CleanText(occupationBuf);
				// Exact matches against nine table strings replace the occupation value with a
				// paired string. An unmatched value is kept as read.
				if(OccupationCode==Localization.StringTable.Get(1064))
				{
				OccupationCode =Localization.StringTable.Get(1948);
				}
				if(OccupationCode==Localization.StringTable.Get(1942))
				{
				OccupationCode =Localization.StringTable.Get(1964);
				}
				if(OccupationCode==Localization.StringTable.Get(1984))
				{
				OccupationCode =Localization.StringTable.Get(1990);
				}
				if(OccupationCode==Localization.StringTable.Get(2012))
				{
				OccupationCode =Localization.StringTable.Get(2018);
				}
				if(OccupationCode==Localization.StringTable.Get(2040))
				{
				OccupationCode =Localization.StringTable.Get(2046);
				}
				if(OccupationCode==Localization.StringTable.Get(2068))
				{
				OccupationCode =Localization.StringTable.Get(2074);
				}
				if(OccupationCode==Localization.StringTable.Get(2096))
				{
				OccupationCode =Localization.StringTable.Get(2102);
				}
				if(OccupationCode==Localization.StringTable.Get(2124))
				{
				OccupationCode =Localization.StringTable.Get(2130);
				}
				if(OccupationCode==Localization.StringTable.Get(2152))
				{
				OccupationCode =Localization.StringTable.Get(2158);
				}
			}
			q=text.IndexOf(Localization.StringTable.Get(1514),pos6 + 1);
			pos7=0;
			if(q != -1)
			{
			pos7 = q;
			Array.Copy(data,pos6 + 3,addressBuf,0,Math.Max(0,Math.Min(pos7-(pos6 + 3),addressBuf.Length)));
			Address = CleanText(addressBuf);
			}
			n=text.IndexOf(Localization.StringTable.Get(1534),pos7+1);
			pos8=0;
			if(n != -1)
			{
			pos8 = n;
			Array.Copy(data,pos7+3,numberBuf,0,Math.Max(0,Math.Min(pos8-(pos7+3),numberBuf.Length)));
			DocumentNumber =CleanText(numberBuf);
			}
			// The zip tag's position only anchors the search. The zip value runs from three past
			// it to the license tag, and the license value then runs to tag 2174.
			q=text.IndexOf(Localization.StringTable.Get(1574),pos8+1);
			i=0;
			if(q != -1)
			{
			i = q;
			}
			q=text.IndexOf(Localization.StringTable.Get(1474),i+1);
			pos9= 0;
			if(q != -1)
			{
			pos9 = q;
			Array.Copy(data,i+3,zipBuf,0,Math.Max(0,Math.Min(pos9-(i+3),zipBuf.Length)));
			ZipCode= CleanText(zipBuf);
			}
			q=text.IndexOf(Localization.StringTable.Get(2174),pos9 + 1);
			pos10 =0;
			if(q != -1)
			{
			pos10 = q;
			Array.Copy(data,pos9 + 3,licenseBuf,0,Math.Max(0,Math.Min(pos10 -(pos9 + 3),licenseBuf.Length)));
			LicenseNumber = CleanText(licenseBuf);
			}
				return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ParseTypeB(byte[] data, string text)
		{
							// Line-based layout: each field follows a tag and ends at the next
							// carriage return (0x0D). Because State is fixed to 1190,
							// ParseRecord's expiration branch for that state leaves the already
							// year-first date alone. This routine fills no LineBuffer, so no name
							// splitting follows.
							ResultFlags = 0;
					int i = 0;
					int start,end;
					char lineEnd =(char)0x0D;
					byte[] middleNameBuf=new byte[20];
					byte[] lastNameBuf=new byte[15];
					
					State= Localization.StringTable.Get(1190);
					DocumentClass= Localization.StringTable.Get(1564);
					
					i=text.IndexOf(Localization.StringTable.Get(2184));
					if(i != -1)
					{
						start = text.IndexOf(Localization.StringTable.Get(2184));
						start+=6;
						end=text.IndexOf(lineEnd,start);
						// With no carriage return after the value, end is -1 and the clamped
						// length is 0, so the field stays empty. A missing tag for either the
						// middle or the last name sets bit 2.
						Array.Copy(data,start,middleNameBuf,0,Math.Max(0,Math.Min(end-start,middleNameBuf.Length)));
						MiddleName=CleanText(middleNameBuf);
					}
					else
					{
						ResultFlags |= 2;
					}
					
					i=text.IndexOf(Localization.StringTable.Get(2200));
					if(i != -1)
					{
						start = text.IndexOf(Localization.StringTable.Get(2200));
						start+=6;
						end=text.IndexOf(lineEnd,start);
						Array.Copy(data,start,lastNameBuf,0,Math.Max(0,Math.Min(end-start,lastNameBuf.Length)));
						LastName=CleanText(lastNameBuf);
					}
					else
					{
						ResultFlags |= 2;
					}
					
					byte[] issueBuf=new byte[10];
					start=text.IndexOf(Localization.StringTable.Get(2216));
					if(start != -1)
					{
						start+=3;
						end=text.IndexOf(lineEnd,start);
						Array.Copy(data,start,issueBuf,0,Math.Max(0,Math.Min(end-start,issueBuf.Length)));
						IssueDate =CleanText(issueBuf);
					}
					else
					{
						ResultFlags |= 64;
					}
					
					byte[] validBuf=new byte[10];
					start=text.IndexOf(Localization.StringTable.Get(2226));
					if(start != -1)
					{
						start+=4;
						end=text.IndexOf(lineEnd,start);
						Array.Copy(data,start,validBuf,0,Math.Max(0,Math.Min(end-start,validBuf.Length)));
						ValidUntil =CleanText(validBuf);
					}
					else
					{
						ResultFlags |= 128;
					}
					
					// Exactly three bytes are copied, whatever follows. A leading space is skipped
					// by moving the next byte forward, and lower-case 'f' or 'm' is raised, so "
					// m" maps like "M" to string 1760.
					byte[] genderBuf=new byte[3];
					start=text.IndexOf(Localization.StringTable.Get(2238));
					if(start!=-1)
					{
						start+=4;
						Array.Copy(data,start,genderBuf,0,3);
						if(genderBuf[0]==' ')
						{
						genderBuf[0]=genderBuf[1];
						}
						if(genderBuf[0]=='f')
						{
						genderBuf[0]=(byte)'F';
						}
						if(genderBuf[0]=='m')
						{
						genderBuf[0]=(byte)'M';
						}
						if(genderBuf[0]=='1' )
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0]=='2')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else if(genderBuf[0]=='M')
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0]=='F')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else
						{
						Gender = "";
						}
					}
					else
					{
						ResultFlags |= 256;
					}
					
					start=text.IndexOf(Localization.StringTable.Get(2250));
					if(start != -1)
					{
						start+=6;
						end=text.IndexOf(lineEnd,start);
						Array.Copy(data,start,ExpirationDateBuffer,0,Math.Max(0,Math.Min(end-start,ExpirationDateBuffer.Length)));
						// A single leading space is removed by shifting bytes 1 to 10 left and
						// ending the date at index 10. ConvertDashedDate then rewrites the buffer
						// in place, e.g. "12-31-2025" to "20251231". Its return value is ignored,
						// so no bit is set here for a malformed date, and ExpirationDate is later
						// replaced by ParseRecord.
						if(ExpirationDateBuffer[0]==' ')
						{
							ExpirationDateBuffer[0]=ExpirationDateBuffer[1];
							ExpirationDateBuffer[1]=ExpirationDateBuffer[2];
							ExpirationDateBuffer[2]=ExpirationDateBuffer[3];
							ExpirationDateBuffer[3]=ExpirationDateBuffer[4];
							ExpirationDateBuffer[4]=ExpirationDateBuffer[5];
							ExpirationDateBuffer[5]=ExpirationDateBuffer[6];
							ExpirationDateBuffer[6]=ExpirationDateBuffer[7];
							ExpirationDateBuffer[7]=ExpirationDateBuffer[8];
							ExpirationDateBuffer[8]=ExpirationDateBuffer[9];
							ExpirationDateBuffer[9]=ExpirationDateBuffer[10];
							ExpirationDateBuffer[10]=0x00;
							ExpirationDate =CleanText(ExpirationDateBuffer);
						}
						ConvertDashedDate(ExpirationDateBuffer, ExpirationDateBuffer);
					}
					else
					{
					ResultFlags |= 512;
					}
					
					start=text.IndexOf(Localization.StringTable.Get(2266));
					if(start != -1)
					{
						start+=4;
						end=text.IndexOf(lineEnd,start);
						Array.Copy(data,start,BirthDateBuffer,0,Math.Max(0,Math.Min(end-start,BirthDateBuffer.Length)));
						if(BirthDateBuffer[0]==' ')
						{
							BirthDateBuffer[0]=BirthDateBuffer[1];
							BirthDateBuffer[1]=BirthDateBuffer[2];
							BirthDateBuffer[2]=BirthDateBuffer[3];
							BirthDateBuffer[3]=BirthDateBuffer[4];
							BirthDateBuffer[4]=BirthDateBuffer[5];
							BirthDateBuffer[5]=BirthDateBuffer[6];
							BirthDateBuffer[6]=BirthDateBuffer[7];
							BirthDateBuffer[7]=BirthDateBuffer[8];
							BirthDateBuffer[8]=BirthDateBuffer[9];
							BirthDateBuffer[9]=BirthDateBuffer[10];
							BirthDateBuffer[10]=NullByte;
						}
						// The birth date gets the same space removal and in-place conversion, so
						// BirthDateBuffer leaves this routine in year-first form; "03-12-1985"
						// becomes "19850312".
						ConvertDashedDate(BirthDateBuffer, BirthDateBuffer);
					}
					else
					{
					ResultFlags |= 1024;
					}
					
					byte[] licenseBuf=new byte[25];
					start=text.IndexOf(Localization.StringTable.Get(2278));
					if(start != -1)
					{
						start+=6;
						end=text.IndexOf(lineEnd,start);
						Array.Copy(data,start,licenseBuf,0,Math.Max(0,Math.Min(end-start,licenseBuf.Length)));
						if(licenseBuf[0]==' ')
						{
							licenseBuf[0]=licenseBuf[1];
							licenseBuf[1]=licenseBuf[2];
							licenseBuf[2]=licenseBuf[3];
							licenseBuf[3]=licenseBuf[4];
							licenseBuf[4]=licenseBuf[5];
							licenseBuf[5]=licenseBuf[6];
							licenseBuf[6]=licenseBuf[7];
							licenseBuf[7]=licenseBuf[8];
							licenseBuf[8]=licenseBuf[9];
							licenseBuf[9]=licenseBuf[10];
							ConvertDashedDate(licenseBuf, licenseBuf);
						}
					// The license keeps its first eight bytes, and bytes 4 to 7 of
					// BirthDateBuffer, the birth month and day, are appended. "AB123456" with
					// birth date "19850312" becomes "AB1234560312", so the birth date must be
					// parsed first. The shift and date conversion above run only when the value
					// began with a space.
					licenseBuf[8]=BirthDateBuffer[4];
					licenseBuf[9]=BirthDateBuffer[5];
					licenseBuf[10]=BirthDateBuffer[6];
					licenseBuf[11]=BirthDateBuffer[7];
					licenseBuf[12]=NullByte;
					LicenseNumber =CleanText(licenseBuf);
					}
					else
					{
					ResultFlags |= 1;
					}
					return ResultFlags;		
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ParseTypeC(byte[] data)
		{
					// Fixed-offset layout: every field sits at a known byte position, and dates
					// carry three month letters that MapMonthCode turns into two digits. State,
					// Address and DocumentClass are constants, and the name line goes into
					// LineBuffer for ParseRecord to split.
					ResultFlags = 0;
					int i;
					int secondSpace;
					byte[] fieldBuf=new byte[25];
					State= Localization.StringTable.Get(1370);
					Address= Localization.StringTable.Get(2294);
					
					DocumentClass= Localization.StringTable.Get(1564);
					
					// Bytes 0x0A to 0x24, 27 in all, form the name line, ended by a zero at index
					// 27. The second space, searched from two past the first, becomes a comma
					// unless it is the last character. "AAA BBB CCC" becomes "AAA BBB,CCC", so
					// DetectDelimiter later picks ','.
					for (i = 0x0A; i < 0x25; i++)
					{
						LineBuffer[(i - 0x0A)]=data[i];
					}	
					LineBuffer[(i-0x0A)]=0x00;
					string lineText=CleanText(LineBuffer);
					i=lineText.IndexOf(' ');
					if(i != -1)
					{
						secondSpace = lineText.IndexOf(' ',i+2);
						if ((secondSpace != -1)&&(secondSpace <(lineText.Length-1)))
						{
							LineBuffer[secondSpace] = (byte)',';
						}
					}
					
					// The license number is the ten bytes from 0x25 to 0x2E.
					for (i = 0x25; i < 0x2F; i++)
					{
						fieldBuf[(i - 0x25)]=data[i];
					}	
					fieldBuf[(i-0x25)]=0x00;
					LicenseNumber =CleanText(fieldBuf);
					
					// IssueDate and ValidUntil are two bytes each, at 0x3A and 0x41. The same
					// scratch buffer is reused, ended each time by a zero at index 2.
					fieldBuf[0]=data[0x3A];
					fieldBuf[1]=data[0x3B];
					fieldBuf[2]=0x00;
					IssueDate = CleanText(fieldBuf);
					
					fieldBuf[0]=data[0x41];
					fieldBuf[1]=data[0x42];
					fieldBuf[2]=0x00;
					ValidUntil = CleanText(fieldBuf);
					
					// Birth date: four bytes at 0x43, month letters at 0x47 and two bytes at 0x4A,
					// giving eight characters, e.g. "1985" + "MAR" + "12" gives "19850312". An
					// unknown month sets bit 1024 and zeroes index 0, so ParseRecord skips the
					// date.
					BirthDateBuffer[0]=data[0x43];
					BirthDateBuffer[1]=data[0x44];
					BirthDateBuffer[2]=data[0x45];
					BirthDateBuffer[3]=data[0x46];
					i = MapMonthCode( data, fieldBuf, 0x47);
					if(i==1)
						{
							ResultFlags |= 1024;
							BirthDateBuffer[0]=NullByte;
						}
						else
						{
						BirthDateBuffer[4]=fieldBuf[0];
						BirthDateBuffer[5]=fieldBuf[1];
						}
					BirthDateBuffer[6]=data[0x4A];
					BirthDateBuffer[7]=data[0x4B];
					BirthDateBuffer[8]=0x00;
					
					// The expiration date follows the same pattern at 0x72, 0x76 and 0x79. The
					// result must start with string 1632 or 1624; otherwise its first nine bytes
					// are zeroed and bit 512 is set.
					ExpirationDateBuffer[0]=data[0x72];
					ExpirationDateBuffer[1]=data[0x73];
					ExpirationDateBuffer[2]=data[0x74];
					ExpirationDateBuffer[3]=data[0x75];
					i = MapMonthCode( data, fieldBuf, 0x76);
					if(i==1)
						{
							ResultFlags |= 512;
							ExpirationDateBuffer[0]=NullByte;
						}
						else
						{
						ExpirationDateBuffer[4]=fieldBuf[0];
						ExpirationDateBuffer[5]=fieldBuf[1];
						}
					ExpirationDateBuffer[6]=data[0x79];
					ExpirationDateBuffer[7]=data[0x7A];
					ExpirationDateBuffer[8]=0x00;
					string lineTwoText=CleanText(ExpirationDateBuffer);
					if (lineTwoText.StartsWith(Localization.StringTable.Get(1632))||lineTwoText.StartsWith(Localization.StringTable.Get(1624)))
					{					
					}
					else
					{
					ResultFlags |= 512;
					for(i=0;i<9;i++)
					{
					ExpirationDateBuffer[i]=0x00;
					}
					}					
					return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ParseTypeE(byte[] data)
		{
					// Fixed-offset layout whose serial number and dates are stored as base-32 text
					// read by ParseBase32. Both name fields must match pattern 2374; otherwise
					// IsInvalid is set and the routine returns early, so ParseRecord answers 2048.
					ResultFlags = 0;
					int i;
					byte[] fieldBuf=new byte[25];
					byte[] middleNameBuf=new byte[30];
					byte[] licenseBuf=new byte[10];
					ulong dayCount,oaDate,serialValue;
					byte[] placeBuf=new byte[6];
					
					State=Localization.StringTable.Get(1370);
					Address=Localization.StringTable.Get(2340);
					DocumentClass=Localization.StringTable.Get(1564);
					
				// The last name is 20 bytes from 0x0F, and the middle name is 26 bytes from 0x23,
				// each ended by a zero.
				for (i=0x0F;i<0x23;i++)
				{
					fieldBuf[(i-0x0F)]=data[i];
				}
				fieldBuf[(i-0x0F)]=0x00;
				string lastNameText=CleanText(fieldBuf);
				for (i=0x23;i<0x3D;i++)
				{
					middleNameBuf[(i-0x23)]=data[i];
				}
				middleNameBuf[(i-0x23)]=0x00;
				string middleNameText=CleanText(middleNameBuf);			
				
				if(Regex.Match(lastNameText,Localization.StringTable.Get(2374)).Success)
					{
						LastName=CleanText(fieldBuf);
					}
					else
					{
						IsInvalid = true;
						return ResultFlags;
					}
					
				if(Regex.Match(middleNameText,Localization.StringTable.Get(2374)).Success)
					{
						MiddleName=CleanText(middleNameBuf);
					}
					else
					{
						IsInvalid = true;
						return ResultFlags;
					}
					
					// The license is the seven bytes from 0x08.
					for (i=0x08;i<0x0F;i++)
					{
						licenseBuf[(i-0x08)]=data[i];
					}
					licenseBuf[(i-0x08)]=0x00;
					LicenseNumber=CleanText(licenseBuf);
					
				// Six base-32 characters from 0x01 give the serial number. A decimal result of
				// six, seven or eight digits gets prefix string 2406, 2416 or 2424. The checks run
				// in order on the growing string, so a prefix that lengthens it can let a later
				// check match as well.
				for (i=0x01;i<0x07;i++)
				{
					fieldBuf[(i-1)]=data[i];
				}
				fieldBuf[(i-1)]=0x00;
				serialValue =ParseBase32(fieldBuf);
				SerialNumberText = Convert.ToString(serialValue);
				if(SerialNumberText.Length == 6)
				{
				SerialNumberText =Localization.StringTable.Get(2406) + SerialNumberText;
				}
				if(SerialNumberText.Length == 7)
				{
				SerialNumberText =Localization.StringTable.Get(2416) + SerialNumberText;
				}
				if(SerialNumberText.Length == 8)
				{
				SerialNumberText =Localization.StringTable.Get(2424) + SerialNumberText;
				}
				
				// Place of birth: six bytes from 0x45, with trailing spaces from index 5 down to
				// index 2 replaced by zero bytes. The first two bytes are never trimmed.
				for (i=0x45;i<0x4B;i++)
				{
					placeBuf[(i-0x45)]=data[i];
				}
				for(i = (placeBuf.Length -1);i>1;i--)
				{
					if(placeBuf[i] != 0x20)
					{
						break;
					}
					placeBuf[i]=NullByte;
				}
				
				PlaceOfBirth=CleanText(placeBuf);
				// Four base-32 characters at 0x3D are a day count, and subtracting 328748 gives
				// the value passed to DateTime.FromOADate. Example: "AVKS" = 10·32768 + 31·1024 +
				// 20·32 + 28 = 360092. Minus 328748 that is 31344, which is 24 Oct 1985, so the
				// buffer gets "19851024". One-digit months and days are prefixed with string 2424.
				BirthDateBuffer[0]=NullByte;
				fieldBuf[(0)]=data[0x3D];
				fieldBuf[(1)]=data[0x3E];
				fieldBuf[(2)]=data[0x3F];
				fieldBuf[(3)]=data[0x40];
				fieldBuf[(4)]=NullByte;
				dayCount= ParseBase32(fieldBuf);
				oaDate = dayCount- 328748;
				DateTime firstDate = DateTime.FromOADate(oaDate);
				int year =firstDate.Year;
				int month = firstDate.Month;
				int day = firstDate.Day;
				string monthText = month.ToString();
				string dayText = day.ToString();
				if (monthText.Length < 2)
				{
				monthText = Localization.StringTable.Get(2424)+monthText;
				}
				if (dayText.Length < 2)
				{
				dayText = Localization.StringTable.Get(2424)+dayText;
				}
				string dateText = year.ToString()+monthText+dayText;
				fieldBuf =StringToBytes(dateText);
				Array.Copy(fieldBuf,BirthDateBuffer, 8);
				
				// The expiration date is decoded the same way from four characters at 0x53. For
				// both dates only eight bytes are copied, and index 8 is still zero from the reset
				// in ParseRecord, so the buffers end cleanly.
				ExpirationDateBuffer[0]=NullByte;
				fieldBuf[(0)]=data[0x53];
				fieldBuf[(1)]=data[0x54];
				fieldBuf[(2)]=data[0x55];
				fieldBuf[(3)]=data[0x56];
				fieldBuf[(4)]=NullByte;
				dayCount= ParseBase32(fieldBuf);
				oaDate = dayCount- 328748;
				DateTime secondDate = DateTime.FromOADate(oaDate);
				int secondYear =secondDate.Year;
				int secondMonth = secondDate.Month;
				int secondDay = secondDate.Day;
				string secondMonthText = secondMonth.ToString();
				string secondDayText = secondDay.ToString();
				if (secondMonthText.Length < 2)
				{
				secondMonthText = Localization.StringTable.Get(2424)+secondMonthText;
				}
				if (secondDayText.Length < 2)
				{
				secondDayText = Localization.StringTable.Get(2424)+secondDayText;
				}
				string secondDateText = secondYear.ToString()+secondMonthText+secondDayText;
				fieldBuf =StringToBytes(secondDateText);
				Array.Copy(fieldBuf,ExpirationDateBuffer, 8);					
					return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static int ParseTypeD(byte[] data, string text)
		{
		// Caret-separated layout. The record must begin with two fixed bytes and contain tag 2430,
		// or it is rejected. The document number, name line and address are read in sequence
		// between '^' marks. The license follows tag 2430 up to '=', and a fixed-position block
		// after tag 2446 holds the dates and short codes.
		ResultFlags = 0;
		int i=0;
					int lineStart,addressStart,equalsPos;
					int maxLineLength = 35;
					byte[] blockBuf=new byte[45];
					byte[] numberBuf=new byte[15];
					byte[] addressBuf=new byte[35];
					byte[] licenseBuf=new byte[15];
					byte[] zipBuf=new byte[6];
					byte[] countryBuf=new byte[2];
					byte[] checkBuf=new byte[2];
					byte[] genderBuf=new byte[2];
					byte[] issueBuf=new byte[4];
					byte[] validBuf=new byte[4];
					byte[] personalBuf=new byte[4];
					byte[] occupationBuf=new byte[4];
	
			// This measures the whole record, but both values are overwritten in the license step
			// before they are read.
			fieldText= CleanText(data);
			fieldLength= fieldText.Length;
			
				int pos =text.IndexOf(Localization.StringTable.Get(2430));
					if(data[0] == 0x4F && data[1] == 0x48 && pos != -1)
					{
						State= Localization.StringTable.Get(1090);
						DocumentClass= Localization.StringTable.Get(1564);
					}
					else
					{
					IsInvalid = true;
					return ResultFlags;
					}
					
					// The document number runs from index 2 to the first '^', with that position
					// capped at 15. With no '^', bit 8 is set and reading continues at index 2.
					pos = text.IndexOf('^');
					if(pos > 15)
					{
						pos = 15;
					}
					if (pos != -1)
					{
						for (i=2;i<pos;i++)
						{
							if (data[i] != '^')
							{
								numberBuf[(i-2)]=data[i];
							}
							else
							{
								numberBuf[(i-2)]=0;
								break;
							}
						}
						
						DocumentNumber=CleanText(numberBuf);
						
					}
					else
					{
						ResultFlags |= 8;
						pos = 2;
					}
					
					// The name line starts at pos, skipping one '^', and copies up to 35 bytes
					// into LineBuffer until the next '^'. After a '^' stop, the index moves past
					// it; after a full 35 bytes, the line is ended with a zero at index 35.
					lineStart=pos;
					if (data[lineStart]=='^')
						lineStart++;
					for (i = lineStart;i<lineStart + maxLineLength;i++ )
					{
						if(data[i] != '^')
						{
							LineBuffer[(i - lineStart)] = data[i];
						}
						else
						{
							LineBuffer[(i - lineStart)] = NullByte;
							break;
						}
					}
					if (i < lineStart + maxLineLength)
					{
						i++;
					}
					else
					{
						LineBuffer[(i-lineStart)]=NullByte;
					}
					
					// The address takes up to 34 bytes until '^' or '?'. A '$' becomes a space
					// when followed by something other than '^' or a space, and otherwise ends the
					// address, so "1 A ST$APT 2^" gives "1 A ST APT 2".
					addressStart = i;
					for (i = addressStart;i<addressStart+34;i++)
					{

						if (data[i] != '^' && data[i] != '$' && data[i] != '?')
						{
							addressBuf[(i - addressStart)] = data[i];
						}
						else
						{
							if (data[i] == '^' || data[i] == '?')
							{
								addressBuf[(i - addressStart)] = NullByte;	
								break;
							}
							else
							{
								if (data[i] == '$' && data[(i + 1)] != '^' && data[(i + 1)] != ' ' && data[(i)] != '?')
								{
									addressBuf[(i - addressStart)] = 32;
								}
								else
								{
									addressBuf[(i - addressStart)] = NullByte;
									break;
								}
							}
						}
					}
						
						if(i==addressStart+34)
						{
						addressBuf[(i - addressStart)] =NullByte;
						}
						
						Address =CleanText(addressBuf);
						
					// The license starts six characters past tag 2430 and ends at the first '=' in
					// the text. The first two digit pairs become letters by adding 0x40 to their
					// values, and the rest shifts left by two. "1305123456" gives 'M' (13 + 64 =
					// 77) and 'E' (5 + 64 = 69), then "123456", so the result is "ME123456".
					pos =text.IndexOf(Localization.StringTable.Get(2430));
					if (pos != -1)
					{
						pos+=6;
						equalsPos = text.IndexOf('=');
						Array.Copy(data,pos,licenseBuf,0,Math.Max(0,Math.Min(equalsPos-pos,licenseBuf.Length)));
						fieldText = CleanText(licenseBuf);
						fieldLength = fieldText.Length;
						blockBuf[0]=licenseBuf[0];
						blockBuf[1]=licenseBuf[1];
						blockBuf[2]=NullByte;
						string firstPair=CleanText(blockBuf);
						int firstCode;
						int.TryParse(firstPair, out firstCode);
						firstCode+=0x40;
						licenseBuf[0]=(byte)firstCode;
						blockBuf[0]=licenseBuf[2];
						blockBuf[1]=licenseBuf[3];
						blockBuf[2]=NullByte;
						string secondPair=CleanText(blockBuf);
						int secondCode;
						int.TryParse(secondPair, out secondCode);
						secondCode+=0x40;
						licenseBuf[1]=(byte)secondCode;
						i=2;
					for (;i<fieldLength;i++)
					{
					licenseBuf[i]=(i+2) < licenseBuf.Length ? licenseBuf[(i+2)] : NullByte;
					}
					LicenseNumber=CleanText(licenseBuf);
					}
					else
					{
					ResultFlags |= 1;
					}
						
						
					
					// Date block at tag 2446. The expiration date is "20" + bytes 1–2 + bytes
					// 9–12, and the birth date is bytes 5–12. Bytes "27" at 1–2 and "19850312" at
					// 5–12 give "20270312" and "19850312", so the expiration date reuses the birth
					// month and day.
					pos =text.IndexOf(Localization.StringTable.Get(2446));
					if (pos != -1)
					{					
					Array.Copy(data,pos,blockBuf,0,13);
					ExpirationDateBuffer[0]=0x32;
					ExpirationDateBuffer[1]=0x30;
					ExpirationDateBuffer[2]=blockBuf[1];
					ExpirationDateBuffer[3]=blockBuf[2];
					ExpirationDateBuffer[4]=blockBuf[9];
					ExpirationDateBuffer[5]=blockBuf[10];
					ExpirationDateBuffer[6]=blockBuf[11];
					ExpirationDateBuffer[7]=blockBuf[12];
					ExpirationDateBuffer[8]=0x00;
					BirthDateBuffer[0]= blockBuf[5];
					BirthDateBuffer[1]= blockBuf[6];
					BirthDateBuffer[2]= blockBuf[7];
					BirthDateBuffer[3]= blockBuf[8];
					BirthDateBuffer[4]= blockBuf[9];
					BirthDateBuffer[5]= blockBuf[10];
					BirthDateBuffer[6]= blockBuf[11];
					BirthDateBuffer[7]= blockBuf[12];
					BirthDateBuffer[8]= 0x00;
					// The second 42-byte block starts 13 bytes on: zip at 2–6, country at 13,
					// check at 15, gender at 29, issue at 30–32, occupation at 33–35, personal
					// number at 36–38 and valid-until at 39–41. A missing tag 2446 sets only bit
					// 512.
					pos+=13;
					Array.Copy(data,pos,blockBuf,0,42);
					zipBuf[0]= blockBuf[2];
					zipBuf[1]= blockBuf[3];
					zipBuf[2]= blockBuf[4];
					zipBuf[3]= blockBuf[5];
					zipBuf[4]= blockBuf[6];
					zipBuf[5]= 0x00;	
					ZipCode=CleanText(zipBuf);	
					countryBuf[0]=blockBuf[13];
					countryBuf[1]=0x00;
					CountryCode =CleanText(countryBuf);
					checkBuf[0]=blockBuf[15];
					checkBuf[1]=0x00;
					CheckValue =CleanText(checkBuf);
					genderBuf[0]= blockBuf[29];
					genderBuf[1]=0x00;
					if(genderBuf[0] =='1' )
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0]=='2')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else if(genderBuf[0]=='M')
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0]=='F')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else
						{
						Gender = "";
						}
					issueBuf[0]=blockBuf[30];
					issueBuf[1]=blockBuf[31];
					issueBuf[2]=blockBuf[32];
					issueBuf[3]=0x00;
					IssueDate =CleanText(issueBuf);
					occupationBuf[0]= blockBuf[33];
					occupationBuf[1]= blockBuf[34];
					occupationBuf[2]= blockBuf[35];
					occupationBuf[3]= 0x00;
					OccupationCode =CleanText(occupationBuf);
					personalBuf[0]= blockBuf[36];
					personalBuf[1]= blockBuf[37];
					personalBuf[2]= blockBuf[38];
					personalBuf[3]=  0x00;
					PersonalNumber =CleanText(personalBuf);
					validBuf[0]=blockBuf[39];
					validBuf[1]=blockBuf[40];
					validBuf[2]=blockBuf[41];
					validBuf[3]=0x00;
					ValidUntil =CleanText(validBuf);
					}
					else
					{
					ResultFlags |= 512;
					}
		
		return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static int ParseTypeG(byte[] data, string text)
		{
		// Same caret-separated layout as ParseTypeD, with these differences: the fixed bytes are
		// checked at index 1 and 2, and the document number starts at 3. Commas are dropped from
		// the name line, '$' or '?' always ends the address, and the license is copied without
		// letter conversion. The second block starts 17 bytes after the date block, and the zip
		// code is six characters.
		ResultFlags = 0;int i=0;
					int lineStart,addressStart;
					int maxLineLength = 35;
					byte[] blockBuf=new byte[45];
					byte[] numberBuf=new byte[15];
					byte[] addressBuf=new byte[35];
					byte[] licenseBuf=new byte[15];
					byte[] zipBuf=new byte[7];
					byte[] countryBuf=new byte[2];
					byte[] checkBuf=new byte[2];
					byte[] genderBuf=new byte[2];
					byte[] issueBuf=new byte[4];
					byte[] validBuf=new byte[4];
					byte[] personalBuf=new byte[4];
					byte[] occupationBuf=new byte[4];
	
			fieldText = CleanText(data);
			fieldLength = fieldText.Length;
			
					int pos =text.IndexOf(Localization.StringTable.Get(2452));
					
					if(data[1]== 0x42 && data[2] == 0x43 && pos != -1)
					{
						State=Localization.StringTable.Get(1226);
						DocumentClass=Localization.StringTable.Get(1554);
					}
					else
					{
					IsInvalid = true;
					return ResultFlags;
					}

					pos = text.IndexOf('^');
					if(pos > 15)
					{
						pos = 15;
					}
					if (pos != -1)
					{
						for (i=3;i<pos;i++)
						{
							if (data[i] != '^')
							{
								numberBuf[(i-3)]=data[i];
							}
							else
							{
								numberBuf[(i-3)]=0;
								break;
							}
						}
						
						DocumentNumber=CleanText(numberBuf);
						
					}
					else
					{
						ResultFlags |= 8;
						pos = 3;
					}
					
					
					lineStart=pos;
					if (data[lineStart]=='^')
					lineStart++;
					// A comma increments lineStart without writing anything, so the write index i
					// - lineStart stays put and the comma is dropped. The loop end moves with it,
					// so up to 35 non-comma bytes are kept. A '$' is written and then overwritten
					// with a space when followed by something other than '^' or a space; otherwise
					// it stays.
					for (i = lineStart;i<lineStart + maxLineLength;i++ )
					{
						if(data[i] != '^' && data[i] != ',')
						{
							LineBuffer[(i - lineStart)] = data[i];
						}
						if(data[i]=='^')
						{
							break;
						}
						if (data[i] == '$'&& data[(i + 1)] != '^' && data[(i + 1)] != ' ' && data[(i)] != '?')
									{
										LineBuffer[(i - lineStart)] = 32;
									}
						if (data[i] ==',')
						{
							lineStart++;
						}
					}
						
						if(i < lineStart+maxLineLength)
						{
							i++;
						}
						else
						{
						LineBuffer[(i-lineStart)]=NullByte;
						}
					
					addressStart=i;
					// A '$' or '?' ends the address. A '^' writes nothing, leaving a zero byte at
					// its slot that ends the text CleanText reads.
					for (i = addressStart;i<addressStart+34;i++)
					{

						if (data[i] != '^' && data[i] != '$' && data[i] != '?')
						{
							addressBuf[(i - addressStart)] = data[i];
						}
						else
						{
							if (data[i] == '$' || data[i] == '?')
							{
								addressBuf[(i - addressStart)] = NullByte;	
								break;
							}
						}
					}
						
						if(i==addressStart+34)
						{
						addressBuf[(i - addressStart)] =NullByte;
						}
						
						Address =CleanText(addressBuf);
						
					pos =text.IndexOf(Localization.StringTable.Get(2452));
					if (pos != -1)
					{
						pos+=6;
						int equalsPos = text.IndexOf('=');
						Array.Copy(data,pos,licenseBuf,0,Math.Max(0,Math.Min(equalsPos-pos,licenseBuf.Length)));
						LicenseNumber =CleanText(licenseBuf);
					}
					else
					{
					ResultFlags |= 1;
					}
					
					
					pos =text.IndexOf(Localization.StringTable.Get(2446));
					if (pos != -1)
					{
					Array.Copy(data,pos,blockBuf,0,13);
					ExpirationDateBuffer[0]=0x32;
					ExpirationDateBuffer[1]=0x30;
					ExpirationDateBuffer[2]=blockBuf[1];
					ExpirationDateBuffer[3]=blockBuf[2];
					ExpirationDateBuffer[4]=blockBuf[9];
					ExpirationDateBuffer[5]=blockBuf[10];
					ExpirationDateBuffer[6]=blockBuf[11];
					ExpirationDateBuffer[7]=blockBuf[12];
					ExpirationDateBuffer[8]=0x00;
					BirthDateBuffer[0]= blockBuf[5];
					BirthDateBuffer[1]= blockBuf[6];
					BirthDateBuffer[2]= blockBuf[7];
					BirthDateBuffer[3]= blockBuf[8];
					BirthDateBuffer[4]= blockBuf[9];
					BirthDateBuffer[5]= blockBuf[10];
					BirthDateBuffer[6]= blockBuf[11];
					BirthDateBuffer[7]= blockBuf[12];
					BirthDateBuffer[8]= 0x00;
					
					pos+=17;
					Array.Copy(data,pos,blockBuf,0,42);
					zipBuf[0]= blockBuf[2];
					zipBuf[1]= blockBuf[3];
					zipBuf[2]= blockBuf[4];
					zipBuf[3]= blockBuf[5];
					zipBuf[4]= blockBuf[6];
					zipBuf[5]= blockBuf[7];
					zipBuf[6]= 0x00;	
					ZipCode=CleanText(zipBuf);	
					countryBuf[0]=blockBuf[13];
					countryBuf[1]=0x00;
					CountryCode =CleanText(countryBuf);
					checkBuf[0]=blockBuf[15];
					checkBuf[1]=0x00;
					CheckValue =CleanText(checkBuf);
					genderBuf[0]= blockBuf[29];
					genderBuf[1]=0x00;
					if(genderBuf[0] =='1' )
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0]=='2')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else if(genderBuf[0]=='M')
						{
							Gender = Localization.StringTable.Get(1760);
						}
						else if(genderBuf[0]=='F')
						{
							Gender = Localization.StringTable.Get(1766);
						}
						else
						{
						Gender = "";
						}
					issueBuf[0]=blockBuf[30];
					issueBuf[1]=blockBuf[31];
					issueBuf[2]=blockBuf[32];
					issueBuf[3]=0x00;
					IssueDate =CleanText(issueBuf);
					occupationBuf[0]= blockBuf[33];
					occupationBuf[1]= blockBuf[34];
					occupationBuf[2]= blockBuf[35];
					occupationBuf[3]= 0x00;
					OccupationCode =CleanText(occupationBuf);
					personalBuf[0]= blockBuf[36];
					personalBuf[1]= blockBuf[37];
					personalBuf[2]= blockBuf[38];
					personalBuf[3]=  0x00;
					PersonalNumber =CleanText(personalBuf);
					validBuf[0]=blockBuf[39];
					validBuf[1]=blockBuf[40];
					validBuf[2]=blockBuf[41];
					validBuf[3]=0x00;
					ValidUntil =CleanText(validBuf);
					}
					else
					{
					ResultFlags |= 512;
					}
		
		return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static int ParseTypeH(byte[] data, string text)
		{
					// Fixed-offset layout checked against pattern 1198: a ten-byte license at
					// 0x14, then birth and expiration dates from a 30-byte block at 0x3A, at bytes
					// 0–7 and 17–24. Any value that fails the pattern sets IsInvalid and returns,
					// so ParseRecord reports 2048. The 28 bytes at 0x1E go into LineBuffer as the
					// name line.
					ResultFlags = 0;
					byte[] dateBuf=new byte[40];
					byte[] licenseBuf=new byte[15];
					
					State=Localization.StringTable.Get(1338);
					DocumentClass=Localization.StringTable.Get(1554);
					int start = 0x14;
					int dateStart;
					Array.Copy(data,start,licenseBuf,0,10);
					string checkText=CleanText(licenseBuf);
					if(Regex.Match(checkText,Localization.StringTable.Get(1198)).Success)
					{
						IsInvalid = false;
					}
					else
					{
					IsInvalid = true;
					return ResultFlags;
					}
					
					LicenseNumber=CleanText(licenseBuf);
					start = 0x1E;
					dateStart = 0x3A;
					Array.Copy(data,start,LineBuffer,0,28);
					Array.Copy(data,dateStart,dateBuf,0,30);
					BirthDateBuffer[0]=dateBuf[0];
					BirthDateBuffer[1]=dateBuf[1];
					BirthDateBuffer[2]=dateBuf[2];
					BirthDateBuffer[3]=dateBuf[3];
					BirthDateBuffer[4]=dateBuf[4];
					BirthDateBuffer[5]=dateBuf[5];
					BirthDateBuffer[6]=dateBuf[6];
					BirthDateBuffer[7]=dateBuf[7];
					BirthDateBuffer[8]=0x00;
					checkText=CleanText(BirthDateBuffer);
					if(Regex.Match(checkText,Localization.StringTable.Get(1198)).Success)
					{
						IsInvalid = false;
					}
					else
					{
					IsInvalid = true;
					return ResultFlags;
					}
					
					ExpirationDateBuffer[0]=dateBuf[17];
					ExpirationDateBuffer[1]=dateBuf[18];
					ExpirationDateBuffer[2]=dateBuf[19];
					ExpirationDateBuffer[3]=dateBuf[20];
					ExpirationDateBuffer[4]=dateBuf[21];
					ExpirationDateBuffer[5]=dateBuf[22];
					ExpirationDateBuffer[6]=dateBuf[23];
					ExpirationDateBuffer[7]=dateBuf[24];
					ExpirationDateBuffer[8]=0x00;
					checkText=CleanText(ExpirationDateBuffer);
					if(Regex.Match(checkText,Localization.StringTable.Get(1198)).Success)
					{
						IsInvalid = false;
					}
					else
					{
					IsInvalid = true;
					return ResultFlags;
					}
				return ResultFlags;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ulong ParseBase32(byte[] InputBuffer)
		{
					// Reads as many bytes as the cleaned text is long and converts each one:
					// '0'–'9' are 0–9 and 'A'–'V' are 10–31, so "1A" is 1·32 + 10 = 42. Any other
					// byte, including lower case, makes the whole result 0. The value builds up in
					// a double before the final cast.
					double value=0;
					int i;
					string text=CleanText(InputBuffer);
					for (i=0;i<text.Length;i++)
					{
						if (InputBuffer[i]>=0x30 && InputBuffer[i]<=0x39 || InputBuffer[i]>=0x41 && InputBuffer[i]<=0x56)
						{	
							if (InputBuffer[i]>=0x30 && InputBuffer[i]<=0x39)
							{
								value = value * 32 + (InputBuffer[i]-0x30);
							}
							else
							{
								value = value * 32 + (InputBuffer[i]-0x41+0x0A);
							}
						}
						else
						{
							return 0;
						}
					}
					return ((ulong) value);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static char DetectDelimiter(byte[] data)
		{
			// Scans the shared LineBuffer rather than its parameter (every caller passes
			// LineBuffer), up to 35 bytes or a zero byte. If only '$' is present the result is
			// '$'; if only ',' it is ','. If neither is present it is '@' when found, else a
			// space. Any mix, such as "AAA,BBB$C", falls back to a space.
			bool hasDollar=false;
			bool hasComma=false;
			bool hasAt=false;
			int i=0;
					for (i = 0;i<35;i++ )
					{
						if (LineBuffer[i] == '$')
						{
							hasDollar = true;
							break;
						}
						if (LineBuffer[i] == NullByte)
						{
							break;
						}
					}
					for (i = 0;i<35;i++ )
					{
						if (LineBuffer[i] == ',')
						{
							hasComma = true;
							break;
						}
						if (LineBuffer[i] == NullByte)
						{
							break;
						}
					}

					for (i = 0;i<35;i++ )
					{
						if (LineBuffer[i] == '@')
						{
							hasAt = true;
							break;
						}
						if (LineBuffer[i] == NullByte)
						{
							break;
						}
					}
					Delimiter = ' ';
					if (hasDollar == true && hasComma == false && hasAt == false)
					{
						Delimiter = '$';
						return Delimiter;
					}
					if (hasDollar == false && hasComma == true && hasAt == false)
					{
						Delimiter = ',';
						return Delimiter;
					}
					if (hasDollar == false && hasComma == false)
					{
						if (hasAt == true)
					{
						Delimiter = '@';
		    			}
						return Delimiter;
					}
				return Delimiter;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int SplitFields(byte[] data, int layout, char delimiter)
		{
					// Cuts the zero-terminated line at each delimiter into up to four fields of up
					// to 35 bytes and assigns them to names by layout. Each name takes at most 20
					// bytes of its field, and the suffix 10. Returns 0 on success and 1 on
					// failure, in which case the name fields are left as they were. Arrays longer
					// than 40 bytes fail at once.
					byte[] lastNameBuf=new byte[20];
					byte[] firstNameBuf=new byte[20];
					byte[] middleNameBuf=new byte[20];
					byte[] suffixBuf=new byte[10];
					byte[,] fields=new byte[4, 35];
					int fieldIndex,pos,fieldStart;
					int failure = 1;
					int success = 0;
					
					fields[(0), (0)] = NullByte;
					fields[(1), (0)] = NullByte;
					fields[(2), (0)] = NullByte;
					fields[(3), (0)] = NullByte;
					if (data.Length > 40)
					{
						return failure;
					}
					fieldIndex = 0;
					fieldStart = 0;
					string lineText = CleanText(data);
					// A fourth delimiter stops the scan, so any text after it is ignored.
					for (pos = 0; pos <= lineText.Length; pos++)
					{
						if (data[pos] != delimiter)
						{
							fields[(fieldIndex), (pos - fieldStart)] = data[pos];
						}
						else
						{
							if (data[pos] == delimiter)
							{
								fields[(fieldIndex), (pos - fieldStart)] = NullByte;
								fieldIndex++;
								if (fieldIndex >= 4 & (data[pos + 1] == delimiter || data[pos + 1] == 32 || data[pos + 1] == NullByte || data[pos] == delimiter))
								{
									break;
								}
								if (fieldIndex >= 4)
								{
									return ResultFlags;
								}
								fieldStart = (pos + 1);
							}
						}
					}
					// Layout 0: field 0 is the middle name. With two fields, field 1 is the last
					// name; with three, fields 1 and 2 are last then first; with four, they are
					// suffix, last and first. "AAA,BBB,CCC" gives middle AAA, last BBB and first
					// CCC. A gap, such as an empty field 1 before a filled field 2, fails.
					if (layout == 0)
					{
						if (fields[(0), (0)] == NullByte)
						{
							middleNameBuf[0] = NullByte;
							return failure;
						}
						fieldIndex = 0;
						for (; fieldIndex< middleNameBuf.Length; fieldIndex++)
						{
							middleNameBuf[fieldIndex] = fields[(0), (fieldIndex)];
						}
						if (fields[(2), (0)] == NullByte)
						{
							if (fields[(1), (0)] != NullByte)
							{
								fieldIndex = 0;
								for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
								{
									lastNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
								}
								firstNameBuf[0] = NullByte;
								suffixBuf[0] = NullByte;
								LastName =CleanText(lastNameBuf);
								FirstName =CleanText(firstNameBuf);
								MiddleName =CleanText(middleNameBuf);
								NameSuffix =CleanText(suffixBuf);
								return success;
							}
							return failure;
						}
						if (fields[(3), (0)] == NullByte)
						{
							if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte)
							{
								fieldIndex = 0;
								for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
								{
									lastNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
								}
								fieldIndex = 0;
								for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
								{
									firstNameBuf[fieldIndex] = fields[(2), (fieldIndex)];
								}
								suffixBuf[0] = NullByte;
								LastName =CleanText(lastNameBuf);
								FirstName =CleanText(firstNameBuf);
								MiddleName =CleanText(middleNameBuf);
								NameSuffix =CleanText(suffixBuf);
								return success;
							}
							return failure;
						}
						if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte && fields[(3), (0)] != NullByte)
						{
							fieldIndex = 0;
							for (; fieldIndex< suffixBuf.Length; fieldIndex++)
							{
								suffixBuf[fieldIndex] = fields[(1), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
							{
								lastNameBuf[fieldIndex] = fields[(2), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
							{
								firstNameBuf[fieldIndex] = fields[(3), (fieldIndex)];
							}
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						return failure;
					}
					// Layout 1: field 0 is the last name. With two fields, field 1 is the middle
					// name; with three, fields 1 and 2 are first then middle; with four, they are
					// first, middle and suffix.
					if (layout == 1)
					{
						if (fields[(0), (0)] == NullByte)
						{
							lastNameBuf[0] = NullByte;
							return failure;
						}
						fieldIndex = 0;
						for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
						{
							lastNameBuf[fieldIndex] = fields[(0), (fieldIndex)];
						}
						if (fields[(2), (0)] == NullByte)
						{
							if (fields[(1), (0)] != NullByte)
							{
								fieldIndex = 0;
								for (; fieldIndex< middleNameBuf.Length; fieldIndex++)
								{
									middleNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
								}
								firstNameBuf[0] = NullByte;
								suffixBuf[0] = NullByte;
								LastName =CleanText(lastNameBuf);
								FirstName =CleanText(firstNameBuf);
								MiddleName =CleanText(middleNameBuf);
								NameSuffix =CleanText(suffixBuf);
								return success;
							}
							return failure;
						}
						if (fields[(3), (0)] == NullByte)
						{
							if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte)
							{
								fieldIndex = 0;
								for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
								{
									firstNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
								}
								fieldIndex = 0;
								for (; fieldIndex< middleNameBuf.Length; fieldIndex++)
								{
									middleNameBuf[fieldIndex] = fields[(2), (fieldIndex)];
								}
								suffixBuf[0] = NullByte;
								LastName =CleanText(lastNameBuf);
								FirstName =CleanText(firstNameBuf);
								MiddleName =CleanText(middleNameBuf);
								NameSuffix =CleanText(suffixBuf);
								return success;
							}
							return failure;
						}
						if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte && fields[(3), (0)] != NullByte)
						{
							fieldIndex = 0;
							for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
							{
								firstNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< middleNameBuf.Length; fieldIndex++)
							{
								middleNameBuf[fieldIndex] = fields[(2), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< suffixBuf.Length; fieldIndex++)
							{
								suffixBuf[fieldIndex] = fields[(3), (fieldIndex)];
							}
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						return failure;
					}
					// Layout 2 works like layout 0, except that four fields give last, first and
					// suffix.
					if (layout == 2)
					{
						if (fields[(0), (0)] == NullByte)
						{
							middleNameBuf[0] = NullByte;
							return failure;
						}
						fieldIndex = 0;
						for (; fieldIndex< middleNameBuf.Length; fieldIndex++)
						{
							middleNameBuf[fieldIndex] = fields[(0), (fieldIndex)];
						}
						if (fields[(2), (0)] == NullByte)
						{
							if (fields[(1), (0)] != NullByte)
							{
								fieldIndex = 0;
								for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
								{
									lastNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
								}
								firstNameBuf[0] = NullByte;
								suffixBuf[0] = NullByte;
								LastName =CleanText(lastNameBuf);
								FirstName =CleanText(firstNameBuf);
								MiddleName =CleanText(middleNameBuf);
								NameSuffix =CleanText(suffixBuf);
								return success;
							}
							return failure;
						}
						if (fields[(3), (0)] == NullByte)
						{
							if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte)
							{
								fieldIndex = 0;
								for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
								{
									lastNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
								}
								fieldIndex = 0;
								for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
								{
									firstNameBuf[fieldIndex] = fields[(2), (fieldIndex)];
								}
								suffixBuf[0] = NullByte;
								LastName =CleanText(lastNameBuf);
								FirstName =CleanText(firstNameBuf);
								MiddleName =CleanText(middleNameBuf);
								NameSuffix =CleanText(suffixBuf);
								return success;
							}
							return failure;
						}
						if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte && fields[(3), (0)] != NullByte)
						{
							fieldIndex = 0;
							for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
							{
								lastNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
							{
								firstNameBuf[fieldIndex] = fields[(2), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< suffixBuf.Length; fieldIndex++)
							{
								suffixBuf[fieldIndex] = fields[(3), (fieldIndex)];
							}
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						return failure;
					}
					// Layout 3: field 0 is the last name and field 3 the middle name, both
					// required. Fields 1 and 2 are an optional first name and suffix in any
					// combination. So it succeeds only on lines with three separators, such as
					// "AAA,BBB,,DDD".
					if (layout == 3)
					{
						if (fields[(0), (0)] == NullByte)
						{
							lastNameBuf[0] = NullByte;
							return failure;
						}
						fieldIndex = 0;
						for (; fieldIndex< lastNameBuf.Length; fieldIndex++)
						{
							lastNameBuf[fieldIndex] = fields[(0), (fieldIndex)];
						}
						if (fields[(3), (0)] == NullByte)
						{
							middleNameBuf[0] = NullByte;
							return failure;
						}
						fieldIndex = 0;
						for (; fieldIndex< middleNameBuf.Length; fieldIndex++)
						{
							middleNameBuf[fieldIndex] = fields[(3), (fieldIndex)];
						}
						if (fields[(1), (0)] == NullByte && fields[(2), (0)] == NullByte)
						{
							suffixBuf[0] = NullByte;
							firstNameBuf[0] = NullByte;
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						if (fields[(1), (0)] != NullByte && fields[(2), (0)] == NullByte)
						{
							fieldIndex = 0;
							for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
							{
								firstNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
							}
							suffixBuf[0] = NullByte;
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						if (fields[(1), (0)] != NullByte && fields[(2), (0)] != NullByte)
						{
							fieldIndex = 0;
							for (; fieldIndex< firstNameBuf.Length; fieldIndex++)
							{
								firstNameBuf[fieldIndex] = fields[(1), (fieldIndex)];
							}
							fieldIndex = 0;
							for (; fieldIndex< suffixBuf.Length; fieldIndex++)
							{
								suffixBuf[fieldIndex] = fields[(2), (fieldIndex)];
							}
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						if (fields[(1), (0)] == NullByte && fields[(2), (0)] != NullByte)
						{
							firstNameBuf[0] = NullByte;
							fieldIndex = 0;
							for (; fieldIndex< suffixBuf.Length; fieldIndex++)
							{
								suffixBuf[fieldIndex] = fields[(2), (fieldIndex)];
							}
							LastName =CleanText(lastNameBuf);
							FirstName =CleanText(firstNameBuf);
							MiddleName =CleanText(middleNameBuf);
							NameSuffix =CleanText(suffixBuf);
							return success;
						}
						return failure;
					}
					// Any layout number other than 0 to 3 clears all four names and reports
					// success.
					LastName =CleanText(lastNameBuf);
					FirstName =CleanText(firstNameBuf);
					MiddleName =CleanText(middleNameBuf);
					NameSuffix =CleanText(suffixBuf);
					return success;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int CheckYearPrefixYearFirst(byte[] source, byte[] yearBuf, byte[] restBuf)
		{
					// Splits a year-first date: bytes 0–3 become the year and bytes 4–7 the
					// remainder, so "19850312" gives "1985" and "0312". Returns 0 only when the
					// year starts "19".
					int i;
					for (i = 0; i < 4; i++)
					{
						yearBuf[i] = source[i];
					}

					for (i = 4; i < 9; i++)
					{
						restBuf[i - 4] = source[i];
					}
					yearBuf[4] = NullByte;
					restBuf[4] = NullByte;
					if (yearBuf[0] == '1' && yearBuf[1] == '9')
					{
						return 0;
					}
					return 1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int CheckYearPrefixDashed(byte[] source, byte[] yearBuf, byte[] restBuf)
		{
					// Splits a date with separators at 2 and 5: bytes 6–9 are the year, and bytes
					// 0–1 and 3–4 form the remainder. "03-12-1985" gives "1985" and "0312".
					// Returns 0 only for a year starting "19".
					yearBuf[0] = source[6];
					yearBuf[1] = source[7];
					yearBuf[2] = source[8];
					yearBuf[3] = source[9];
					restBuf[0] = source[0];
					restBuf[1] = source[1];
					restBuf[2] = source[3];
					restBuf[3] = source[4];
					yearBuf[4] = NullByte;
					restBuf[4] = NullByte;
					if (yearBuf[0] == '1' && yearBuf[1] == '9')
					{
						return 0;
					}
					return 1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int CheckYearPrefixYearLast(byte[] source, byte[] yearBuf, byte[] restBuf)
		{
					// Splits a year-last date: bytes 4–7 are the year and bytes 0–3 the remainder,
					// so "03121985" gives "1985" and "0312". Returns 0 only when the year starts
					// "19".
					yearBuf[0] = source[4];
					yearBuf[1] = source[5];
					yearBuf[2] = source[6];
					yearBuf[3] = source[7];
					restBuf[0] = source[0];
					restBuf[1] = source[1];
					restBuf[2] = source[2];
					restBuf[3] = source[3];
					yearBuf[4] = NullByte;
					restBuf[4] = NullByte;
					if (yearBuf[0] == '1' && yearBuf[1] == '9')
					{
						return 0;
					}
					return 1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ConvertDashedDate(byte[] source, byte[] target)
		{
					// Rewrites a date with separators at 2 and 5 into year-first order. The source
					// is copied first, so source and target may be the same array, as every caller
					// passes them. "12-31-2025" becomes "20251231". The rewrite always happens,
					// and the result is 0 only when both separators are '-'.
					int i = 0;
					byte[] copy = new byte[15];
					for (i = 0; i < 11; i++)
					{
						copy[i] = source[i];
					}
					target[0] = copy[6];
					target[1] = copy[7];
					target[2] = copy[8];
					target[3] = copy[9];
					target[4] = copy[0];
					target[5] = copy[1];
					target[6] = copy[3];
					target[7] = copy[4];
					target[8] = NullByte;
					if (copy[2] == '-' && copy[5] == '-')
					{
						return 0;
					}
					return 1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ConvertYearLastDate(byte[] source, byte[] target)
		{
					// Moves a year-last date into year-first order through a copy, so in-place
					// calls are allowed; "12312025" becomes "20251231". Succeeds only when the
					// moved year starts "19" or "20".
					int i = 0;
					byte[] copy = new byte[15];
					for (i = 0; i < 9; i++)
					{
						copy[i] = source[i];
					}
					target[0] = copy[4];
					target[1] = copy[5];
					target[2] = copy[6];
					target[3] = copy[7];
					target[4] = copy[0];
					target[5] = copy[1];
					target[6] = copy[2];
					target[7] = copy[3];
					target[8] = NullByte;
					if ((target[0] == '1' && target[1] == '9')||(target[0] == '2' && target[1] == '0'))
					{
						return 0;
					}
					return 1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int MapMonthCode(byte[] source, byte[] monthBuf, int pos)
		{
					// Maps upper-case month letters at pos to two digits in monthBuf, so "MAR"
					// gives "03". Usually the first two letters decide, but 'M' is decided by the
					// third letter (R or Y), and "JU" by the third letter (L or N). A known first
					// letter with an unknown follow-up returns 1. A first letter outside the
					// switch returns 0 with monthBuf[0] left zero.
					int result = 0;
					monthBuf[0] = NullByte;
					switch ((char)source[pos])
					{
						case 'A':
							if (source[pos + 1] == 'P')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'4';
							}
							else if (source[pos + 1] == 'U')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'8';
							}
							else
							{
								result = 1;
							}
							break;
						case 'D':
							if (source[pos + 1] == 'E')
							{
								monthBuf[0] = (byte)'1';
								monthBuf[1] = (byte)'2';
							}
							else
							{
								result = 1;
							}
							break;
						case 'F':
							if (source[pos + 1] == 'E')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'2';
							}
							else
							{
								result = 1;
							}
							break;
						case 'J':
							if (source[pos + 1] == 'A')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'1';
							}
							else if (source[pos + 1] == 'U' && source[pos + 2] == 'L')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'7';
							}
							else if (source[pos + 1] == 'U' && source[pos + 2] == 'N')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'6';
							}
							else
							{
								result = 1;
							}
							break;
						case 'M':
							if (source[pos + 2] == 'R')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'3';
							}
							else if (source[pos + 2] == 'Y')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'5';
							}
							else
							{
								result = 1;
							}
							break;
						case 'N':
							if (source[pos + 1] == 'O')
							{
								monthBuf[0] = (byte)'1';
								monthBuf[1] = (byte)'1';
							}
							else
							{
								result = 1;
							}
							break;
						case 'O':
							if (source[pos + 1] == 'C')
							{
								monthBuf[0] = (byte)'1';
								monthBuf[1] = (byte)'0';
							}
							else
							{
								result = 1;
							}
							break;
						case 'S':
							if (source[pos + 1] == 'E')
							{
								monthBuf[0] = (byte)'0';
								monthBuf[1] = (byte)'9';
							}
							else
							{
								result = 1;
							}
							break;
					}
					return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int SplitMonthNameDate(byte[] source, byte[] yearBuf, byte[] monthDayBuf, int monthPos, int dayPos, int yearPos)
		{
					// Splits a month-name date into a four-character year and four characters of
					// month digits then day, using the given positions. With (3, 0, 7),
					// "12-MAR-1985" gives "1985" and "0312". A year not starting with '1' or '2',
					// or an unknown month, returns 1 with both outputs emptied at index 0.
					int result=0;
					monthDayBuf[0] = NullByte;
					yearBuf[0] = source[yearPos];
					yearBuf[1] = source[(yearPos + 1)];
					yearBuf[2] = source[(yearPos + 2)];
					yearBuf[3] = source[(yearPos + 3)];
					yearBuf[4] = NullByte;
					if (yearBuf[0] != '2' && yearBuf[0] != '1')
					{
						result = 1;
						yearBuf[0] = NullByte;
						monthDayBuf[0] = NullByte;
						return result;
					}
					int monthResult = MapMonthCode(source, monthDayBuf, monthPos);
					if(monthResult==1)
					{
						result = 1;
						yearBuf[0] = NullByte;
						monthDayBuf[0] = NullByte;
						return result;
					}
					monthDayBuf[2] = source[dayPos];
					monthDayBuf[3] = source[(dayPos + 1)];
					monthDayBuf[4] = NullByte;
					return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static int ConvertMonthNameDate(byte[] source, byte[] target, int monthPos, int dayPos, int yearPos)
		{
					// Writes a month-name date into the target as year, month digits and day;
					// "31-DEC-2025" with (3, 0, 7) gives "20251231". The year check and the month
					// lookup run before anything is written, so on failure the target is
					// untouched. The 11-byte copy lets the target be the source.
					int result = 0;
					byte[] copy = new byte[15];
					byte[] monthBuf = new byte[10];
					int i = 0;
					if (source[yearPos] != '2' && source[yearPos] != '1')
					{
						return 1;
					}
					for (i = 0; i < 11; i++)
					{
						copy[i] = source[i];
					}
					i = MapMonthCode(source, monthBuf, monthPos);
					if (i == 1)
					{
						return 1;
					}
					target[4] = monthBuf[0];
					target[5] = monthBuf[1];
					target[0] = copy[yearPos];
					target[1] = copy[(yearPos + 1)];
					target[2] = copy[(yearPos + 2)];
					target[3] = copy[(yearPos + 3)];
					target[6] = copy[dayPos];
					target[7] = copy[(dayPos + 1)];
					target[8] = NullByte;
					return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static byte[] DecodeSubstitution(byte[] data)
		{
					// Substitution table indexed by byte value: the row at position n holds the
					// replacement for byte n, in column 0 for the first three bytes of each group
					// of four and in column 1 for the fourth. It has rows for bytes 0 to 127.
					byte[,] substitution = new byte[,]{
				{0x00, 0x00}, {0x0D, 0x01}, {0x02, 0x02}, {0x03, 0x03}, {0x04, 0x04}, {0x05, 0x05}, 
				{0x0A, 0x06}, {0x07, 0x07}, {0x08, 0x08}, {0x09, 0x09}, {0x0A, 0x0A}, {0x0B, 0x0B}, {0x0C,0x0C}, 
				{0x0D, 0x0D}, {0x0E, 0x0E}, {0x0F, 0x0F}, {0x10, 0x10}, {0x11, 0x11}, {0x12, 0x12}, 
				{0x13, 0x13}, {0x14, 0x14}, {0x15, 0x15}, {0x16, 0x16}, {0x17, 0x17}, {0x18, 0x18}, {0x19, 0x0D}, 
				{0x1A, 0x1A}, {0x1B, 0x1B}, {0x1C, 0x1C}, {0x1D, 0x1D}, {0x1E, 0x0A}, {0x1F, 0x1F}, {0x20, 0x34}, 
				{0x21, 0x35}, {0x22, 0x36}, {0x23, 0x37}, {0x24, 0x30}, {0x25, 0x31}, {0x26, 0x32}, {0x27, 0x33}, 
				{0x28, 0x28}, {0x29, 0x29}, {0x2A, 0x2A}, {0x2B, 0x2B}, {0x20, 0x38}, {0x2D, 0x39}, {0x2E, 0x3A}, {0x2F, 0x3B}, 
				{0x3C, 0x24}, {0x3D, 0x25}, {0x3E, 0x26}, {0x3F, 0x27}, {0x38, 0x20}, {0x39, 0x21}, {0x3A, 0x22}, {0x3B, 0x23}, {0x34, 0x33}, 
				{0x35, 0x36}, {0x36, 0x3A}, {0x37, 0x3B}, {0x30, 0x3C}, {0x31, 0x3D}, {0x32, 0x3E}, {0x33, 0x3F}, {0x4C, 0x54},
				{0x4D, 0x55}, {0x4E, 0x56}, {0x4F, 0x57}, {0x48, 0x50}, {0x49, 0x51}, {0x4A, 0x52}, {0x4B, 0x53}, {0x44, 0x48}, 
				{0x45, 0x49}, {0x46, 0x4A}, {0x47, 0x4B}, {0x40, 0x58}, {0x41, 0x59}, {0x42, 0x5A}, {0x43, 0x5B}, {0x50, 0x44}, 
				{0x51, 0x45}, {0x52, 0x46}, {0x53, 0x47}, {0x58, 0x40}, {0x59, 0x41}, {0x5A, 0x42}, {0x5B, 0x43}, {0x54, 0x4C}, {0x55, 0x4D}, {0x56, 0x4E}, {0x57, 0x4F}, {0x50, 0x48}, {0x51, 0x49}, {0x52, 0x4A}, {0x53, 0x4B}, {0x60, 0x60}, {0x61, 0x61}, {0x62, 0x62}, {0x63, 0x63}, {0x64, 0x64}, {0x65, 0x65}, 
				{0x66, 0x66}, {0x67, 0x67}, {0x68, 0x68}, {0x69, 0x69}, {0x6A, 0x6A}, {0x6B, 0x6B}, {0x6C, 0x6C}, {0x6D, 0x6D}, {0x6E, 0x6E}, {0x6F, 0x6F}, {0x70, 0x70}, {0x71, 0x71}, {0x72, 0x72}, {0x73, 0x73}, 
				{0x74, 0x74}, {0x75, 0x75}, {0x76, 0x76}, {0x77, 0x77}, {0x78, 0x78}, {0x79, 0x79}, {0x7A, 0x7A}, {0x7B, 0x7B}, {0x7C, 0x7C}, {0x7D, 0x7D}, {0x7E, 0x7E}, {0x7F, 0x7F}};
		
					// The encoded buffer is rounded up to a multiple of four and is at least 200
					// bytes, so the four-at-a-time loop never reads past its end; for 203 input
					// bytes it is 204 bytes. The part before string 1030 is copied unchanged into
					// the 2000-byte result.
					byte[] encoded = new byte[Math.Max(200, (data.Length + 3) / 4 * 4)];
					byte[] decoded = new byte[encoded.Length + 100];
					byte[] result = new byte[2000];
					string text;
					int index = 0;
					int code = 0;
					text=new ASCIIEncoding().GetString(data, 0, data.Length);
					int encodedStart = text.IndexOf(Localization.StringTable.Get(1030));
					int encodedLength = data.Length - encodedStart;
					Array.Copy(data, encodedStart, encoded, 0, encodedLength);
					Array.Copy(data, 0, result, 0, encodedStart);
					object value;
					object mapped;
					// Each pass maps four bytes. A boxed byte's GetHashCode is its value, which
					// serves as the row index. The decoded part is written back at the same offset
					// it came from.
					for (; index <= encoded.Length - 2; index++)
					{

						value = encoded.GetValue(index);
						code =value.GetHashCode();
						mapped = substitution.GetValue(code, 0);
						decoded.SetValue(mapped, index);
						index++;

						value = encoded.GetValue(index);
						code =value.GetHashCode();
						mapped = substitution.GetValue(code, 0);
						decoded.SetValue(mapped, index);
						index++;

						value = encoded.GetValue(index);
						code =value.GetHashCode();
						mapped = substitution.GetValue(code, 0);
						decoded.SetValue(mapped, index);
						index++;

						value = encoded.GetValue(index);
						code =value.GetHashCode();
						mapped = substitution.GetValue(code, 1);
						decoded.SetValue(mapped, index);
					}
					Array.Copy(decoded, 0, result, encodedStart, encodedLength);
					Byte lineFeed = 0x0A;
					// The byte just before the first occurrence of string 1772 in the original
					// text is set to a line feed.
					int linePos = text.IndexOf(Localization.StringTable.Get(1772));
					if (linePos != -1)
					{

						linePos--;
						result.SetValue(lineFeed, linePos);
					}
					return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static byte[] DecryptDes(byte[] data)
		{
					// Decrypts the record with DES in ECB mode with zero padding, using the ASCII
					// bytes of the "DesKey" app setting. The input is cut down to whole 8-byte
					// blocks, so 203 bytes become 200, and the output is placed in a 2000-byte
					// array. Any exception marks the record invalid and returns 2000 zero bytes.
					byte[] iv=new byte[8];
					int n;
					byte[] desKey=Encoding.ASCII.GetBytes(System.Configuration.ConfigurationManager.AppSettings["DesKey"] ?? "");
					n = data.Length / 8 * 8;
					byte[] blocks = new byte[n];
					Array.Copy(data, blocks, n);
					try
					{
						using (MemoryStream memoryStream = new MemoryStream(blocks))
						using (DES des = DES.Create())
						{
						des.Mode = CipherMode.ECB;
						des.Padding = PaddingMode.Zeros;
						des.IV = iv;
						des.Key = desKey;
						CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Read);
						cryptoStream.Read(blocks, 0, blocks.Length);
						byte[] decrypted = memoryStream.ToArray();
						byte[] result = new byte[2000];
						Array.Copy(decrypted, result, decrypted.Length);
						memoryStream.Close();
						cryptoStream.Close();
						return result;
						}
					}
					catch
					{
					IsInvalid=true;
					return new byte[2000];
					}
		}
		
		//Чистка ненужностей
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static string CleanText(byte[] InputBuffer)
		{
			// Builds a string from bytes up to the first zero, turning bytes below 32 into spaces
			// in both the result and the input array, then trims both ends. Bytes ' ', 'A', 0x0D,
			// 'B', 0 give "A B" and leave 0x20 where 0x0D was. ParseTypeF relies on this in-place
			// change.
			string result = "";
			for (int i= 0; i < InputBuffer.Length; i++)
			{
				if (InputBuffer[i] == NullByte)
				{
					break;
				}
				if (InputBuffer[i] < 32u)
				{
					InputBuffer[i] = 32;
				}
				result = string.Concat(result, (char) InputBuffer[i]);
			}
			return result.Trim();//Обрезать пробелы
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static string BytesToString(byte[] buffer, int length)
		{
			// Reads at most length bytes and stops early at a zero byte. Unlike CleanText, it
			// keeps control bytes and surrounding spaces.
			string result = "";
			for (int i= 0; i < length; i++)
			{	
				if (buffer[i] == NullByte)
				{
					break;
				}
				result = string.Concat(result, (char) buffer[i]);
			}
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static byte[] StringToBytes(string text)
		{
					// Used on the all-digit date strings in ParseTypeE, so the result has one byte
					// per digit.
					return new System.Text.ASCIIEncoding().GetBytes(text);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static string TrimAtControl(byte[] buffer)
		{
					// Stops at the first zero or control byte, so "0312\r99" gives "0312", then
					// trims the kept part.
					string result = "";
					for (int i= 0; i < buffer.Length; i++)
					{
						if (buffer[i] == NullByte || buffer[i] < 32u)
						{
							break;
						}
						result = string.Concat(result, (char) buffer[i]);
					}
					return result.Trim();
		}
	}

}
