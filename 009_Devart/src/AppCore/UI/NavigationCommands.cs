namespace Devart.AppCore.UI {

	/// <summary>
	/// Contains a set of predefined navigation commands.
	/// </summary>
	public static class NavigationCommands {
		/// <summary>
		/// Goes to the previous item in the history.
		/// </summary>
		public const string BrowseBack = "Navigation.BrowseBack";
		/// <summary>
		/// Goes to the next item in the history.
		/// </summary>
		public const string BrowseForward = "Navigation.BrowseForward";
		/// <summary>
		/// Goes to the home page.
		/// </summary>
		public const string BrowseHome = "Navigation.BrowseHome";
		/// <summary>
		/// Stops the download.
		/// </summary>
		public const string BrowseStop = "Navigation.BrowseStop";
		/// <summary>
		/// Refreshes the current item.
		/// </summary>
		public const string Refresh = "Navigation.Refresh";
		/// <summary>
		/// Opens a dialog with a list of favorites.
		/// </summary>
		public const string Favorites = "Navigation.Favorites";
		/// <summary>
		/// Opens the search dialog.
		/// </summary>
		public const string Search = "Navigation.Search";
		/// <summary>
		/// Enlarges the current item.
		/// </summary>
		public const string IncreaseZoom = "Navigation.IncreaseZoom";
		/// <summary>
		/// Reduces the current item.
		/// </summary>
		public const string DecreaseZoom = "Navigation.DecreaseZoom";
		/// <summary>
		/// Zooms the current item.
		/// </summary>
		public const string Zoom = "Navigation.Zoom";
		/// <summary>
		/// Goes to the next page.
		/// </summary>
		public const string NextPage = "Navigation.NextPage";
		/// <summary>
		/// Goes to the previous page.
		/// </summary>
		public const string PreviousPage = "Navigation.PreviousPage";
		/// <summary>
		/// Goes to the first page.
		/// </summary>
		public const string FirstPage = "Navigation.FirstPage";
		/// <summary>
		/// Goes to the last page.
		/// </summary>
		public const string LastPage = "Navigation.LastPage";
		/// <summary>
		/// Goes to a certain page.
		/// </summary>
		public const string GoToPage = "Navigation.GoToPage";
		/// <summary>
		/// Navigates journal.
		/// </summary>
		public const string NavigateJournal = "Navigation.NavigateJournal";
		/// <summary>
		/// Like every key in this class, the value keeps the "Navigation." prefix, so it cannot
		/// equal a "Standard." key of the same name. Being const, the string is copied into each
		/// assembly that refers to it at compile time, so changing it takes effect there only after
		/// those assemblies are rebuilt.
		/// </summary>
		public const string Last = "Navigation.Last";
	}

}
