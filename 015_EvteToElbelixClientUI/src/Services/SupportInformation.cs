namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// The support text shown on the About page: the content of the text file named on the command
/// line; null when no file was given or it can't be read.
/// </summary>
public class SupportInformation : ISupportInformation
{
    private readonly IFileService fileService;
    private readonly ILogger logger;
    private string supportTextFile;
    private string supportText;

    public SupportInformation(IApplication app, IFileService fileService)
    {
        this.fileService = fileService;
        logger = app.GetLogger<SupportInformation>();
    }

    /// <summary>
    /// Setting a file (again) makes the next read of SupportText load it.
    /// </summary>
    public string SupportTextFile
    {
        set
        {
            supportTextFile = value;
            supportText = null;
        }
    }

    public string SupportText
    {
        get
        {
            if (supportText == null && !string.IsNullOrEmpty(supportTextFile))
            {
                try
                {
                    if (fileService.FileExists(supportTextFile))
                    {
                        supportText = fileService.ReadAllText(supportTextFile);
                    }
                    else
                    {
                        logger.For().Warn("The support text file '{File}' doesn't exist.", supportTextFile);
                    }
                }
                catch (Exception ex)
                {
                    logger.For().Warn("The support text file '{File}' couldn't be read: {ExceptionMessage}", supportTextFile, ex.Message);
                }
            }
            return supportText;
        }
    }
}
