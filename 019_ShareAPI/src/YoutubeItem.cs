/*
 * Describes one YouTube upload: an UploadItem plus the category it is filed under, with FillInfo
 * supplying defaults for anything left empty.
 */
using System;
using System.Collections.Generic;

namespace ShareAPI
{
    public class YoutubeItem : UploadItem
    {
        public YoutubeItem(string file, bool isPrivate) : base(file, isPrivate)
        {
            // Index 0 always exists because GetCategories returns a non-empty list; with the
            // fallback list it is Autos.
            category = Category.GetCategories()[0];
        }

        public YoutubeItem(string file, bool isPrivate, Category category) : base(file, isPrivate)
        {
            this.category = category;
        }

        public YoutubeItem(string file, string title, String desc, String tags, Boolean isPrivate, Category category)
            : base(file, title, desc, tags, isPrivate)
        {
            this.category = category;
        }

        public YoutubeItem(UploadItem item) : base(item)
        {
            category = Category.GetCategories()[0];
        }

        public YoutubeItem(UploadItem item, Category category) : base(item)
        {
            this.category = category;
        }

        public void FillInfo()
        {
            // Strips the extension from the file name: clip.mp4 has a Name of length 8 and an
            // Extension of length 4, leaving clip.
            if(String.IsNullOrEmpty(title))
                title = fileInfo.Name.Remove(fileInfo.Name.Length - fileInfo.Extension.Length);
            if(String.IsNullOrEmpty(tags))
                tags = "misc";
            if(category == null)
                category = Category.GetCategories()[0];
        }

        public Category category;
    }
}
