/*
 * Supplies the list of upload categories, each a term paired with a display label, to the rest of
 * the uploader. GetCategories downloads the categories document on its first call and keeps only
 * the entries marked assignable. It stores the result in a static cache that later calls return
 * unchanged. When the download or parsing yields nothing, it caches a built-in list of fifteen
 * terms with localized labels instead, so callers always get a non-empty list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Diagnostics;
using System.Xml;
using System.Threading;
using System.IO;

namespace ShareAPI
{
    public sealed class Category
    {
        /// <summary>
        /// Stores the term and label unchecked; the feed parser only adds entries whose term and
        /// label are both non-empty.
        /// </summary>
        public Category(string cat, string name)
        {
            this.cat = cat;
            this.name = name;
        }

        /// <summary>
        /// Returns the label, so list controls bound to Category objects display it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Filled on the first GetCategories call and never refreshed afterwards, even when it
        /// holds the fallback list.
        /// </summary>
        static List<Category> gList;
        public static List<Category> GetCategories()
        {
            if(gList == null)
            {
                List<Category> list = new List<Category>();
                string url = Util.AppConfig.GetConfig("youtubeCategoriesUrl", "http://gdata.youtube.com/schemas/2007/categories.cat");
                // The build language is tried first and the current UI culture second; when both
                // are empty no hl parameter is added. For example, a culture of de-DE yields the
                // configured URL followed by ?hl=de-DE.
                string lang = Utils.TranslateLangToCulture(Utils.BuildLang);
                if(String.IsNullOrEmpty(lang))
                {
                    lang = Thread.CurrentThread.CurrentUICulture.Name;
                }
                if(!String.IsNullOrEmpty(lang))
                {
                    url = url + "?hl=" + lang;
                }

                try
                {
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                    // Thirty seconds in milliseconds; a timeout raises a WebException, which the
                    // catch below turns into the fallback list.
                    request.Timeout = 30000;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    Stream stream = response.GetResponseStream();
                    if (stream != null)
                    {
                        XmlDocument categoriesDoc = new XmlDocument();
                        // With no resolver, loading does not fetch external DTDs or entities that
                        // the document refers to.
                        categoriesDoc.XmlResolver = null;
                        categoriesDoc.Load(stream);

                        XmlNamespaceManager nsm = new XmlNamespaceManager(categoriesDoc.NameTable);
                        nsm.AddNamespace("app", "http://www.w3.org/2007/app");
                        nsm.AddNamespace("atom", "http://www.w3.org/2005/Atom");
                        nsm.AddNamespace("yt", "http://gdata.youtube.com/schemas/2007");

                        // These prefixes serve only the XPath queries; if they don't match the
                        // document's namespace URIs, nothing is selected and the fallback list is
                        // used.
                        XmlNode rootNode = categoriesDoc.SelectSingleNode("app:categories", nsm);
                        if (rootNode != null && rootNode.ChildNodes.Count > 0)
                        {
                            XmlNodeList categoryNodes = rootNode.SelectNodes("atom:category", nsm);
                            foreach (XmlNode node in categoryNodes)
                            {
                                XmlElement element = node as XmlElement;
                                // The string indexer matches the child's qualified name as written
                                // in the document, so this test relies on the document's own yt
                                // prefix, not on nsm.
                                if (element != null && node["yt:assignable"] != null)
                                {
                                    string term = element.GetAttribute("term");
                                    string label = element.GetAttribute("label");
                                    if (!String.IsNullOrEmpty(term) && !String.IsNullOrEmpty(label))
                                    {
                                        list.Add(new Category(term, label));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Any network or XML failure is only traced; categories added before the
                    // failure stay in the list.
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }

                // In the fallback case Autos comes first and so becomes the default category that
                // YoutubeItem picks.
                if (list.Count <= 0)
                {
                    list.Add(new Category("Autos", ShareAPI.Properties.Resources.fs_cat_Autos));
                    list.Add(new Category("Comedy", ShareAPI.Properties.Resources.fs_cat_Comedy));
                    list.Add(new Category("Education", ShareAPI.Properties.Resources.fs_cat_Education));
                    list.Add(new Category("Entertainment", ShareAPI.Properties.Resources.fs_cat_Entertainment));
                    list.Add(new Category("Film", ShareAPI.Properties.Resources.fs_cat_Film));
                    list.Add(new Category("Games", ShareAPI.Properties.Resources.fs_cat_Games));
                    list.Add(new Category("Howto", ShareAPI.Properties.Resources.fs_cat_Howto));
                    list.Add(new Category("Music", ShareAPI.Properties.Resources.fs_cat_Music));
                    list.Add(new Category("News", ShareAPI.Properties.Resources.fs_cat_News));
                    list.Add(new Category("Nonprofit", ShareAPI.Properties.Resources.fs_cat_Nonprofit));
                    list.Add(new Category("People", ShareAPI.Properties.Resources.fs_cat_People));
                    list.Add(new Category("Animals", ShareAPI.Properties.Resources.fs_cat_Animals));
                    list.Add(new Category("Tech", ShareAPI.Properties.Resources.fs_cat_Tech));
                    list.Add(new Category("Sports", ShareAPI.Properties.Resources.fs_cat_Sports));
                    list.Add(new Category("Travel", ShareAPI.Properties.Resources.fs_cat_Travel));
                }
                gList = list;
            }
            return gList;
        }

        /// <summary>
        /// The term sent with an upload as the category value; name is the label.
        /// </summary>
        public string cat;
        public string name;
    }
}
