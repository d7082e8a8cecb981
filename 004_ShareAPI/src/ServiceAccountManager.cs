/*
 * Keeps the list of service accounts and stores it as an XML file: an Accounts root with one
 * Account element per entry and one attribute per field. The list is loaded lazily on first access
 * to ServiceAccountList, and a missing file is first created with an empty root. Save drops
 * accounts that lack a user id or token, then rewrites the whole file from the in-memory list.
 * Changes made through the collection therefore reach disk only when Save runs. Each element's
 * service_type attribute picks which account subclass Read creates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace ShareAPI
{
    public class ServiceAccountManager
    {
        #region - Private-

        private readonly string _tagXmlVer = "1.0";
        private readonly string _tagXmlEnc = "UTF-8";
        private readonly string _tagAccounts = "Accounts";
        private readonly string _tagAccount = "Account";

        /// <summary>
        /// These are the attribute names on each Account element. Renaming a required one makes
        /// previously saved files fail to load in Read.
        /// </summary>
        private readonly string _tagUserId = "user_id";
        private readonly string _tagToken = "token";
        private readonly string _tagServiceType = "service_type";
        private readonly string _tagDescription = "description";
        private readonly string _tagNickName = "nick_name";
        private readonly string _tagRefreshToken = "refresh_token";

        private ObservableCollection<ServiceAccount> _ServiceAccountList;

        private readonly string _SaveXmlFileName = "ServiceAccount.xml";

        /// <summary>
        /// The path goes two levels above the working directory. For example, from C:\app\bin\Debug
        /// it resolves to C:\app\, then the folder named by Utility.OUTPUT_SETTINGS_FOLDER_NAME,
        /// then ServiceAccount.xml.
        /// </summary>
        private string SavePath
        {
            get
            {
                return string.Format(@"{0}\..\..\{1}\{2}", 
                    Directory.GetCurrentDirectory(), Utility.OUTPUT_SETTINGS_FOLDER_NAME, this._SaveXmlFileName);
            }
        }
        #endregion

        #region - Public -

        /// <summary>
        /// The first get triggers Read, which may create or parse the file; later gets return the
        /// same collection without touching disk.
        /// </summary>
        public ObservableCollection<ServiceAccount> ServiceAccountList
        {
            get 
            {
                if (_ServiceAccountList == null)
                {
                    Read();
                } 
                return _ServiceAccountList; 
            }
            private set { _ServiceAccountList = value; }
        }

        #endregion

        #region - Private Method -

        private void Read()
        {
            XmlDocument xmlDoc;
            if (File.Exists(this.SavePath) == false)
            {
                xmlDoc = new XmlDocument();
                XmlNode declarationNode = xmlDoc.CreateXmlDeclaration(this._tagXmlVer, _tagXmlEnc, null);
                xmlDoc.AppendChild(declarationNode); //create <?... ?>
                XmlNode rootNode = xmlDoc.CreateElement(this._tagAccounts);
                xmlDoc.AppendChild(rootNode); //create <Accounts></Accounts>

                //Save file
                xmlDoc.Save(SavePath);
            }
            else
            {
                //Load file
                xmlDoc = new XmlDocument();
                // With no resolver, DTDs and external entities referenced by the file are not
                // fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(SavePath);
            }

            // The existing collection object is kept and cleared, so anyone holding a reference to
            // it sees the reloaded accounts.
            if (this._ServiceAccountList == null)
            {
                this._ServiceAccountList = new ObservableCollection<ServiceAccount>();
            }
            this._ServiceAccountList.Clear();

            foreach (XmlNode accountNode in xmlDoc.DocumentElement.ChildNodes)
            {
                // Parsing ignores case, so "picasa" and "Picasa" both give ServiceType.Picasa. A
                // missing attribute or an unknown name throws and stops the whole load.
                ServiceType serviceType = (ServiceType)Enum.Parse(typeof(ServiceType),
                                                accountNode.Attributes[this._tagServiceType].Value, true);
                ServiceAccount account = null;

                switch (serviceType)
                {
                    case ServiceType.Facebook:
                        account = new FacebookAccount();
                        break;
                    case ServiceType.Flickr:
                        account = new FlickrAccount();
                        ((FlickrAccount)account).AuthStatus = FlickrAccount.eAuthStatus.AuthFinished; //set auth success.
                        break;
                    case ServiceType.Picasa:
                        account = new PicasaAccount();
                        // refresh_token is optional, matching Save, which writes it only for
                        // Picasa accounts with a non-empty value.
                        XmlAttribute refreshTokenEl = accountNode.Attributes[this._tagRefreshToken];
                        if (refreshTokenEl != null) ((PicasaAccount)account).RefreshToken = refreshTokenEl.Value;
                        break;
                    case ServiceType.Shutterfly:
                        account = new ShutterflyAccount();
                        break;
                }

                // These four attributes are required on every element. A missing one leaves the
                // indexer returning null, and reading Value then throws.
                account.UserId = accountNode.Attributes[this._tagUserId].Value;
                account.AuthToken = accountNode.Attributes[this._tagToken].Value;
                account.Description = accountNode.Attributes[this._tagDescription].Value;
                account.NickName = accountNode.Attributes[this._tagNickName].Value;

                this._ServiceAccountList.Add(account);
            }
        }
        #endregion

        #region - Public Method-
        /// <summary>
        /// The document is rebuilt from scratch on each call, so accounts removed from the
        /// collection also disappear from the file.
        /// </summary>
        public void Save()
        {
            //Remove all unauthed account
            RemoveUnAuthedAccount();

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode declarationNode = xmlDoc.CreateXmlDeclaration(this._tagXmlVer, this._tagXmlEnc, null);
            xmlDoc.AppendChild(declarationNode); //create <?... ?>
            XmlNode rootNode = xmlDoc.CreateElement(this._tagAccounts);
            xmlDoc.AppendChild(rootNode); //create <Accounts></Accounts>
            XmlNode newNode;
            XmlAttribute xmlAtrribute;
            PicasaAccount picasaAccount;

            // Going through the property loads the file first if nothing was read yet, so a Save
            // before any access still keeps the stored accounts.
            foreach (ServiceAccount serviceAccount in ServiceAccountList)
            {
                newNode = xmlDoc.CreateElement(this._tagAccount);

                xmlAtrribute = xmlDoc.CreateAttribute(this._tagUserId);
                xmlAtrribute.Value = serviceAccount.UserId;
                newNode.Attributes.Append(xmlAtrribute);

                xmlAtrribute = xmlDoc.CreateAttribute(this._tagToken);
                xmlAtrribute.Value = serviceAccount.AuthToken;
                newNode.Attributes.Append(xmlAtrribute);

                if (serviceAccount.ServiceType == ServiceType.Picasa)
                {
                    picasaAccount = serviceAccount as PicasaAccount;
                    if (string.IsNullOrEmpty(picasaAccount.RefreshToken) == false)
                    {
                        xmlAtrribute = xmlDoc.CreateAttribute(this._tagRefreshToken);
                        xmlAtrribute.Value = picasaAccount.RefreshToken;
                        newNode.Attributes.Append(xmlAtrribute);
                    }
                }

                xmlAtrribute = xmlDoc.CreateAttribute(this._tagServiceType);
                // The enum name is written so that Enum.Parse in Read maps it back to the same
                // member.
                xmlAtrribute.Value = serviceAccount.ServiceType.ToString(); ;
                newNode.Attributes.Append(xmlAtrribute);

                xmlAtrribute = xmlDoc.CreateAttribute(this._tagDescription);
                xmlAtrribute.Value = serviceAccount.Description;
                newNode.Attributes.Append(xmlAtrribute);

                xmlAtrribute = xmlDoc.CreateAttribute(this._tagNickName);
                xmlAtrribute.Value = serviceAccount.NickName;
                newNode.Attributes.Append(xmlAtrribute);

                rootNode.AppendChild(newNode);
            }

            // Encoding.UTF8 writes a byte-order mark before the declaration, and Close flushes the
            // writer and releases the file.
            XmlTextWriter writer = new XmlTextWriter(SavePath, Encoding.UTF8);
            xmlDoc.Save(writer);
            writer.Close();
        }

        /// <summary>
        /// Only null counts as missing, so an account with an empty user id or token is kept and
        /// saved.
        /// </summary>
        public void RemoveUnAuthedAccount()
        {
            IList<ServiceAccount> removeQueue = new List<ServiceAccount>();
            // Candidates are gathered first because removing from the collection inside this
            // foreach would throw InvalidOperationException.
            foreach (ServiceAccount account in ServiceAccountList)
            {
                if (account.UserId == null || account.AuthToken == null)
                {
                    removeQueue.Add(account);
                }
            }

            foreach (ServiceAccount account in removeQueue)
            {
                ServiceAccountList.Remove(account);
            }
        }

        /// <summary>
        /// Returns the first account whose type and user id both match, using ordinal,
        /// case-sensitive string equality, or null if none match.
        /// </summary>
        public ServiceAccount FindServiceAccount(ServiceType serviceType, string userId)
        {
            foreach (ServiceAccount account in ServiceAccountList)
            {
                if (account.ServiceType == serviceType && account.UserId == userId)
                {
                    return account;
                }
            }
            return null;
        }

        #endregion
    }
}
