/*
 * Serializable book and page records; each page pairs a position id with a level name.
 */
using System;

[Serializable]
public class BookInformation {
    public int id;
    public PageInformation[] pages;

    public PageInformation CurrentPage { get; set; }
}

[Serializable]
public class PageInformation {
    public int id;
    public string sceneName;
}
