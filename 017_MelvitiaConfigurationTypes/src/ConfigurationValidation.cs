using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows.Data;
using System.Net;
using Melvitia.Types;
using Melvitia.Configuration.Types;
using System.Linq;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Trida vraci true, pokud je maska site 255.255.255.255, jinak false.
	/// Pri zpetnem prevodu vraci pro false standardni masku site podle tridy IP adresy predane v parametru.
	/// </summary>
	public class IPAddressToStandardNetMaskBoolConvertor : IValueConverter
	{
		/// <summary>
		/// Metoda prevede masku na bool - true, pokud je maska 255.255.255.255
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The cast throws for a value that is not a string; a null value compares unequal and
			// yields false.
			string strVal = (string)value;
			if (strVal == "255.255.255.255")
				return true;
			else
				return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			bool val = (bool)value;
			if (val)
				return @"255.255.255.255";
			else
			{
				IPAddress standardMask;
				if (IPAddress.TryParse((string)parameter, out standardMask))
				{
					byte[] standardMaskByte = standardMask.GetAddressBytes();
					// Only the first octet decides. A first byte of exactly 127 fits neither test
					// and falls through to 255.255.255.0.
					if (standardMaskByte[0] < (byte)127)
						return @"255.0.0.0";
					if (standardMaskByte[0] > (byte)127 && standardMaskByte[0] < (byte)192)
						return @"255.255.0.0";
				}
				// This is reached for first bytes of 127 and of 192 and up, and also when the
				// parameter does not parse as an address.
				return @"255.255.255.0";
			}
		}
	}

	/// <summary>
	/// Collects errors keyed by property name, or by "prefix.property" for errors from nested
	/// objects. The first error stored for a key wins.
	/// </summary>
	public class ValidationError
	{
		public Dictionary<string, string> ErrorList { get; set; }
				
		/// <summary>
		/// hashovaci tabulka obsahujici informace o chybach. 
		/// key hashovaci tabulky obsahuje jmeno atributu i s kontextem (tj. <trida>.<atribut>)
		/// </summary>
		public ValidationError()
		{
			this.ErrorList = new Dictionary<string, string>();
		}

		/// <summary>
		/// prida chybu do hashovaci tabulky pod jmenem aPropertyName, pokud tam jeste neni
		/// </summary>
		/// <param name="aPropertyName">jmeno atributu</param>
		/// <param name="aErrorDescription">popis chyby</param>
		public void AddError(string aPropertyName, string aErrorDescription)
		{
			// A later error for the same key is dropped, so the message shown is the one found
			// first.
			if(!this.ErrorList.ContainsKey(aPropertyName))
			{
				ErrorList.Add(aPropertyName, aErrorDescription);
			}
		}

		/// <summary>
		/// prida chyby do hashovaci tabulky tak, aby mely jmeno <aPrefix>.<jmeno_atributu>. 
		/// pokud je aPrefix prazdny (tj. "") jmeno chyby zustava ve tvaru <jmeno_atributu>
		/// </summary>
		/// <param name="aPrefix">prefix jmena chyby</param>
		/// <param name="aErrorList">pridavane chyby</param>
        public void AddError(string aPrefix, Dictionary<string, string> aErrorList)
        {
            foreach (KeyValuePair<string, string> error in aErrorList)
            {
                // With no prefix the nested keys are merged unchanged, so they can clash with keys
                // already here. On a clash the existing entry is kept.
                if (string.IsNullOrEmpty(aPrefix))
                {
                    if (!this.ErrorList.ContainsKey(error.Key))
                    {
                        ErrorList.Add(error.Key, error.Value);
                    }
                }
                else
                {
                    // Example: prefix "User" and key "Pin" give "User.Pin".
                    string property = aPrefix + @"." + error.Key;
                    if (!ErrorList.ContainsKey(property))
                    {
                        ErrorList.Add(property, error.Value);
                    }
                }
            }
        }

        /// <summary>
        /// pripoji chyby na konec vsech chyb
        /// </summary>
        public void AddError(Dictionary<string, string> aErrorList)
        {
            AddError(@"", aErrorList);
        }
    }

	/// <summary>
	/// trida poskytuje metody slouzici pro validaci
	/// </summary>
	public static class ConfigurationValidation
	{
		/// <summary>
		/// Prefixy pro regex expressions
		/// </summary>
		// validace emailu
		private const string C_VALIDATION_EMAIL_SYNTAX_REGEX = @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";

		/// <summary>
		/// Skupiny znaků
		/// </summary>
		// bayonet common prefix		< > & : ' * ? " / | ! ^ ; \ # $
		private const string C_VALIDATION_MULTILOGGER_STRING_COMMON = @"([<>&:'\*\?\""/\|!\^;\\#\$])";          
		// RSLogger common prefix		< > & : ' * ? " / | ! ^ ; \ # $
		private const string C_VALIDATION_RSLOGGER_STRING_COMMON = @"([<>&:'\*\?\""/\|!\^;\\#\$])";              
		// ULogger common prefix		< > & : ' * ? " / | ! ^ ; \ # $
		private const string C_VALIDATION_ULOGGER_STRING_COMMON = @"([<>&:'\*\?\""/\|!\^;\\#\$])";               
		// ULogger allowed characters   a-z, A-Z, 0-9, _ - space + = %, ! () ; :
		private const string C_VALIDATION_ULOGGER_STRING_ALLOWED_CHARS = @"^([a-zA-Z0-9\s-_:;%!=+()])*$";

		/// <summary>
		/// Spustí validační proceduru nad jednolitlivými položkami
		/// </summary>
		/// <param name="aProperties">validovane polozky</param>
		/// <param name="aProcedure">validacni procedura</param>
		/// <param name="aError">seznam chyb</param>
		/// <returns>True, pokud je validace ve všech položkách bez chyb</returns>
		public static bool IsValid(string[] aProperties, ValidationProcedure aProcedure, ValidationError aError)
		{
			// Each property is checked with globalClassValidation. A non-null result counts as an
			// error.
			foreach (string property in aProperties)
			{
				string error = aProcedure.Invoke(property, ValidationType.globalClassValidation);
				if (error != null)
				{
					aError.AddError(property, error);
				}
			}

			// The result also counts errors that were in aError before this call, and errors added
			// during the loop by nested validators. Callers that want a fresh result clear the
			// list first.
			return aError.ErrorList.Count == 0;
		}

		/// <summary>
		/// Validate e-mail syntax
		/// </summary>
		public static string ValidateEmailSyntax(string aInput, int aMaxLength, bool aCanBeEmpty = false)
		{
			// The length is checked before the empty test, so aInput must not be null.
			if (aInput.Length > aMaxLength)
			{
				return Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage1;
			}

			// An empty string is an error unless aCanBeEmpty is set. Then it is accepted without
			// running the regex.
			if (aInput.Length.Equals(0))
			{
				if (aCanBeEmpty)
				{
					return null;
				}
				return Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage37;
			}

			// check regex
			if (!Regex.IsMatch(aInput, C_VALIDATION_EMAIL_SYNTAX_REGEX))
			{
				return Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage2;
			}
			return null;
		}

		/// <summary>
		/// Validate string
		/// </summary>
		public static string ValidateString(string aInput, int aMaxLength, DevType aDevType)
		{
			string msg;

			// For every type except ULogger2, msg holds a pattern of forbidden characters; any
			// match rejects the input. For ULogger2 the pattern lists the allowed characters and
			// must match the whole input.
			switch (aDevType)
			{
				// a regex that combine Bayonet and ULogger strings
				case DevType.ML4Bol5:
					{
						msg = C_VALIDATION_MULTILOGGER_STRING_COMMON;
						break;
					}

				// a regex that combine only Bayonet strings
				case DevType.RSLogger300:
				case DevType.RSLogger200:
					{
						msg = C_VALIDATION_RSLOGGER_STRING_COMMON;
						break;
					}

				// a regex for ULogger strings
				case DevType.ULogger2:
					{
						// ULogger2 allows at most aMaxLength - 1 characters, and the message
						// reports that lower limit. Example: with aMaxLength 16, a 16-character
						// name is rejected with limit 15.
						if (aInput.Length >= aMaxLength)
						{
							return string.Format(Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage3, aMaxLength - 1);
						}

						msg = C_VALIDATION_ULOGGER_STRING_ALLOWED_CHARS;
						if (!Regex.IsMatch(aInput, msg))
						{
							return Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage4;
						}
						return null;
					}

				// a regexp that combine only Bayonet strings
				default:
					{
						msg = C_VALIDATION_MULTILOGGER_STRING_COMMON;
						break;
					}
			}

			// Other types allow up to aMaxLength characters inclusive.
			if (aInput.Length > aMaxLength)
			{
				return string.Format(Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage3, aMaxLength);
			}

			if (Regex.IsMatch(aInput, msg))
			{
				return Melvitia.Configuration.Types.Resources.StrLocal.ExcMessage4;
			}
			return null;
		}

		/// <summary>
		/// Validate IP Address
		/// </summary>
		public static string ValidateIPAddress(string aAddress, string aErrorMessage)
		{
			// The address must have exactly four dot-separated parts. "1.2.3" and "1.2.3.4.5" are
			// both rejected.
			string[] sNums = aAddress.Split(new char[] { '.' });
			if (sNums.Length != 4)
			{
				return aErrorMessage;
			}

			// ip address is valid if it contains only numbers
			// and these numbers are in the interval of <0 - 255>
			for (Int32 i = 0; i < 4; i++)
			{
				// All() is true for an empty part, so the empty check below must stay inside this
				// branch. Otherwise "1..2.3" would reach Int32.TryParse without an explicit check.
				if (sNums[i].All(c => Char.IsDigit(c)))
				{
					if (String.IsNullOrEmpty(sNums[i]))
					{
						return aErrorMessage;
					}
					// Char.IsDigit also accepts non-ASCII decimal digits, which Int32.TryParse may
					// not take. Such a part, or a very long digit string that overflows Int32,
					// returns the message.
					Int32 value;
					if (!Int32.TryParse(sNums[i], out value) || (value < 0) || (value > 255))
					{
						return aErrorMessage;
					}
				}
				else
				{
					return aErrorMessage;
				}
			}

			// validation was successful
			return null;
		}
	}
}
