/*
 * Splits command-line arguments into named parameters, each mapped in a Hashtable to an ArrayList
 * of values. A parameter starts with - or /, and its values follow after = or as the next
 * arguments, with surrounding quotes stripped. A bare value before any parameter is filed under
 * "@", which App treats as a file to open. ProcessCommandLine must run before Parameters or the
 * indexer is used.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;

namespace PelvaNia
{
	internal class CmdLineParser
	{
		private Hashtable _parameters;

		public CmdLineParser()
		{
		}

		~CmdLineParser()
		{
		}            

		public Hashtable Parameters
		{
			get
			{
				return _parameters;
			}
		}

		public void ProcessCommandLine( string[] args )
		{
			_parameters = new Hashtable();
			Regex splitter = new Regex(@"^-|^/|=", 
				RegexOptions.IgnoreCase | RegexOptions.Compiled);

			// Strips at most one leading and one trailing quote, single or double, e.g. 'Home'
			// becomes Home.
			Regex remover = new Regex(@"^['""]?(.*?)['""]?$",
				RegexOptions.IgnoreCase | RegexOptions.Compiled);

			string param = null;
			string[] parts;
			ArrayList al = new ArrayList();
			foreach( string Txt in args )
			{
				// Look for new parameters (-,/ or =)
				parts = splitter.Split(Txt, 3);

				switch(parts.Length)
				{
					case 1: // Found a value (for the last parameter found (space separator))
						if (param != null)
						{            
							al.Add(remover.Replace(parts[0], "$1"));
						}
						else
						{
							// A bare value seen before any parameter becomes "@" only when it is
							// the sole argument, or when it is one of two arguments and neither
							// ends in .exe nor equals this program's own path.
							if (args.GetLength(0) == 1)
							{
								al = new ArrayList();
								_parameters.Add("@", al);
								al.Add(parts[0]);
							}
							else if (args.GetLength(0) == 2)
							{
								if ( (Path.GetExtension(Txt).ToLower() != ".exe") && Txt != System.Environment.GetCommandLineArgs()[0]) 
								{
									al = new ArrayList();
									_parameters.Add("@", al);
									al.Add(parts[0]);
								}
							}                            
						}
						break;

					case 2: // Found just a parameter
						if (parts[0].Equals(string.Empty))
						{
							param = parts[1].ToLowerInvariant();
							al = new ArrayList();
							// A repeated parameter keeps the list from its first occurrence.
							if (!(_parameters.ContainsKey(param)))
							{
								_parameters.Add(param, al);
							}
						}
						else
						{
							if (param != null)
							{
								al.Add(remover.Replace(Txt, "$1"));
							}
						}                        
						break;

					case 3: // Parameter with value
						param = parts[1].ToLowerInvariant();
						al = new ArrayList();
						al.Add(remover.Replace(parts[2], "$1"));
						if (!(_parameters.ContainsKey(param)))
						{
							_parameters.Add(param, al);
						}
						break;
				}
			}
		}

		public ArrayList this[string param]
		{
			get 
			{ 
				// An unknown parameter name yields null.
				return _parameters[param] as ArrayList; 
			}
		}
	}
}
