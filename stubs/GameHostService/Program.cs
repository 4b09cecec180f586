// Stand-in for the game portal's best-results server, which can't be had: answers the GameHostService
// SOAP operations for basicHttpBinding on localhost, keeps every game's results in a plain data file
// (read at start, appended on save), and serves the Silverlight build output from the folder given as
// --site, so that the page calls its own site.
using System.Runtime.Serialization;
using System.ServiceModel;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSoapCore();
builder.Services.AddSingleton(new GameHostService(Path.Combine(AppContext.BaseDirectory, "results.txt")));
var app = builder.Build();
if (builder.Configuration["site"] is string folder)
{
    var site = new PhysicalFileProvider(Path.GetFullPath(folder));
    var types = new FileExtensionContentTypeProvider();
    types.Mappings[".xap"] = "application/x-silverlight-app";
    app.UseDefaultFiles(new DefaultFilesOptions { FileProvider = site, DefaultFileNames = { "ObstacleballTestPage.html" } });
    app.UseStaticFiles(new StaticFileOptions { FileProvider = site, ContentTypeProvider = types });
}
((IApplicationBuilder)app).UseSoapEndpoint<GameHostService>("/GameHostService.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
app.Run("http://localhost:5050");

[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/GameHostService")]
public class ResultInfo
{
    [DataMember] public string UserName { get; set; }
    [DataMember] public int Score { get; set; }
}

[ServiceContract(Namespace = "http://tempuri.org/", Name = "GameHostService")]
public interface IGameHostService
{
    [OperationContract] int[] GetBestResultsBoundary(string gameName);
    [OperationContract] ResultInfo[] GetBestResultsInfo(string gameName);
    [OperationContract] void SaveResult(int result, string gameName, string userName);
}

public class GameHostService : IGameHostService
{
    private readonly string dataFile;
    private readonly List<(string Game, ResultInfo Info)> results = new();

    public GameHostService(string dataFile)
    {
        this.dataFile = dataFile;
        foreach (var line in File.ReadAllLines(dataFile))
        {
            var fields = line.Split('\t', 3);
            results.Add((fields[0], new ResultInfo { Score = int.Parse(fields[1]), UserName = fields[2] }));
        }
    }

    /// <summary>The listed best: the ten highest results of the game, best first.</summary>
    public ResultInfo[] GetBestResultsInfo(string gameName)
    {
        lock (results)
            return results.Where(r => r.Game == gameName).Select(r => r.Info).OrderByDescending(r => r.Score).Take(10).ToArray();
    }

    /// <summary>[lowest, highest] of the listed best, [0, 0] when none.</summary>
    public int[] GetBestResultsBoundary(string gameName)
    {
        var best = GetBestResultsInfo(gameName);
        return best.Length == 0 ? new[] { 0, 0 } : new[] { best[^1].Score, best[0].Score };
    }

    public void SaveResult(int result, string gameName, string userName)
    {
        lock (results)
        {
            File.AppendAllText(dataFile, $"{gameName}\t{result}\t{userName}\n");
            results.Add((gameName, new ResultInfo { Score = result, UserName = userName }));
        }
    }
}
