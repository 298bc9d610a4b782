/*
 * Reads UI strings from per-language text files in a Translation folder under the configuration
 * path, and falls back to a caller-supplied English text whenever a lookup fails. getTranslation
 * relies on retrieveAllLanguages to decide whether a language file exists before reading it.
 * createLanguageFile seeds a new language file by copying eng.txt and rewriting its second line as
 * a header, using IsFileAvailable and convertThreeLetterNameToFullName. The remaining methods map
 * between three-letter ISO language names and display names using the specific cultures known to
 * .NET.
 */
using System;
using System.IO;
using System.Globalization;

namespace shortcut._Handlers
{
    class LanguageHandler
    {

        /// <summary>
        /// Initialised once, when the class is first used, so later changes to the configuration
        /// path are not picked up.
        /// </summary>
        static string strPath2Languages = TranslationPath();

        private static string TranslationPath()
        {
            return string.Format("{0}\\Translation", ConfigHandler.ConfigPath());
        }

        /// <summary>
        /// Any exception, including a missing folder, a missing file or a matching line with no
        /// ';', ends in strEnglishTranslation being returned.
        /// </summary>
        public string getTranslation(string strLanguage, string strObject, string strEnglishTranslation)
        {
            string strResult = "";
            try
            {
                // If retrieveAllLanguages returns null, the foreach throws and the general catch
                // returns the English text.
                foreach (string item in retrieveAllLanguages())
                {
                    if (item == strLanguage.ToLower())
                    {
                        foreach (string line in File.ReadAllLines(string.Format("{0}\\{1}.txt", strPath2Languages, item), System.Text.Encoding.UTF8))
                        {
                            // This is a case-insensitive prefix match, so the first line that
                            // starts with the key wins: key "Title" would take "Bar" from a line
                            // "TitleBar;Bar" if that line comes first.
                            if (line.ToLower().StartsWith(strObject.ToLower()))
                            {
                                strResult = line.Split(';')[1];
                                // This only leaves the line loop, and the outer loop keeps
                                // checking the remaining language names.
                                break;
                            }
                        }
                    }
                }
                // An empty value after ';' counts as missing and also falls back to English.
                if (!String.IsNullOrEmpty(strResult))
                {
                    return strResult;
                } else
                {
                    return strEnglishTranslation;
                }
            } catch (FileNotFoundException)
            {
                return strEnglishTranslation;
            } catch (Exception)
            {
                return strEnglishTranslation;
            }
        }

        public string[] retrieveAllLanguages()
        {
            string[] strResult, strFiles;
            try
            {
                strFiles = Directory.GetFiles(strPath2Languages);
                // The array is sized to all files, so entries past i stay null when non-.txt files
                // are present.
                strResult = new string[strFiles.Length];
                int i = 0;
                foreach (string file in strFiles)
                {
                    if (file.EndsWith(".txt"))
                    {
                        // Names are lowercased, which is why getTranslation compares against
                        // strLanguage.ToLower().
                        strResult[i] = Path.GetFileName(file.ToLower()).Replace(".txt", "");
                        i++;
                    }
                }
                return strResult;
            } catch (DirectoryNotFoundException)
            {
                return null;
            } catch (Exception)
            {
                return null;
            }
        }

        public bool createLanguageFile(string strLanguage)
        {
            try
            {
                string strPath = string.Format("{0}\\{1}.txt", strPath2Languages, strLanguage);
                if (!File.Exists(strPath))
                {
                    // The handle is closed immediately so that the later exclusive open in
                    // IsFileAvailable and the write can succeed.
                    File.Create(strPath).Close();

                    // eng.txt acts as the template, and a new file gets every line of it.
                    string[] strContent = File.ReadAllLines(string.Format("{0}\\{1}.txt", strPath2Languages, "eng"));
                    // Line index 1 is overwritten, so the template needs at least two lines or an
                    // IndexOutOfRangeException is thrown.
                    strContent[1] = string.Format("# {0} language file", convertThreeLetterNameToFullName(strLanguage));
                    if (IsFileAvailable(strPath))
                    {
                        File.WriteAllLines(strPath, strContent);
                    }


                }
                else
                {
                    System.Windows.MessageBox.Show(getTranslation("dan", "LanguageError1", "The translation file already exists"));
                }
                return true;
            } catch (FileNotFoundException ex)
            {
                throw ex;
            } catch (FileLoadException ex)
            {
                throw ex;
            } catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This returns true only if the file exists and can be opened for read/write with no
        /// sharing, meaning no other handle currently holds it.
        /// </summary>
        public static bool IsFileAvailable(string path)
        {
            try
            {
                if (!File.Exists(path))
                    return false;

                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Matching is case-insensitive and returns the display name of the first specific culture
        /// whose ISO code matches, or null if none does.
        /// </summary>
        public string convertThreeLetterNameToFullName(string strLanguage)
        {
            if (strLanguage.Length != 3)
                throw new ArgumentException("name must be three letters.");

            strLanguage = strLanguage.ToUpper();
            CultureInfo[] cultureInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            foreach (CultureInfo ci in cultureInfo)
            {
                if (ci.ThreeLetterISOLanguageName.ToUpper() == strLanguage)
                {
                    return ci.DisplayName;
                }
            }
            /* no match*/
            return null;
        }

        /// <summary>
        /// The input must equal a culture's DisplayName apart from case, and the result is that
        /// culture's lowercase three-letter ISO code.
        /// </summary>
        public string convertFullNameToThreeLetterName(string strLanguage)
        {
            strLanguage = strLanguage.ToUpper();
            CultureInfo[] cultureInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            foreach (CultureInfo ci in cultureInfo)
            {
                if (ci.DisplayName.ToUpper() == strLanguage)
                {
                    return ci.ThreeLetterISOLanguageName;
                }
            }
            /* no match*/
            return null;
        }

        public string[] getAllLanguages()
        {
            try
            {
                CultureInfo[] cultureInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
                string[] strLanguages = new string[cultureInfo.Length];
                int i = 0;
                foreach (CultureInfo culture in cultureInfo)
                {
                    strLanguages[i] = culture.DisplayName;
                    i++;
                }
                return strLanguages;
            } catch (Exception)
            {
                return null;
            }
            
        }
    }
}
