using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Sends the player's total to the highscore server, whose address is the setting
/// Resources/Settings/HighscoreServer.
/// </summary>
public class HighscoreService {
	private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	private readonly string address = Resources.Load<TextAsset>("Settings/HighscoreServer").text.Trim();

	/// <summary>
	/// Posts name and points in the background, so the game is not held up; a failure is logged,
	/// not thrown.
	/// </summary>
	public Task UpdateScoreAsync(string playerName, int points) {
		return Task.Run(async () => {
			try {
				HttpResponseMessage response = await client.PostAsync(address, new FormUrlEncodedContent(new Dictionary<string, string> {
					{ "name", playerName },
					{ "points", points.ToString() }
				}));
				response.EnsureSuccessStatusCode();
			}
			catch(Exception e) {
				Debug.Log("Highscore not sent: " + e.Message);
			}
		});
	}
}
