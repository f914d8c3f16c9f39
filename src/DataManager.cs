/// <summary>
/// One shared instance, made on first use, holds the voice flag, the current and previous book and
/// page, and a localization table built on first request. Each page change moves current into
/// previous, and the pair decides whether the move counts as forward, so a change to another book
/// is always forward.
/// </summary>
public class DataManager {

	private static DataManager instance;

	public bool voiceOn = true;

	private int currentBookId = -1;
	private int currentPageId = -1;
	private int previousBookId;
	private int previousPageId;

	private LocalizationManager locManager;

	public static DataManager GetInstance()
	{
		if(instance == null)
		{
			instance = new DataManager();
		}
		return instance;
	}

	public void SetCurrentBookAndPageById(int bookId, int pageId)
	{
		previousBookId = currentBookId;
		previousPageId = currentPageId;
		currentBookId = bookId;
		currentPageId = pageId;
	}

	// Backward only when going to a lower page of the same book.
	public bool IsCurrentModeForward()
	{
		return currentBookId != previousBookId || currentPageId >= previousPageId;
	}

	public LocalizationManager getLocalizationManager()
	{
		if(locManager == null)
		{
			locManager = new LocalizationManager();
		}
		return locManager;
	}
}
