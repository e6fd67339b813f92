using UnityEngine;

/// <summary>
/// Every 3.5 to 5.5 seconds spawns a random player prefab at a random point, starting 3 seconds
/// after enabling.
/// </summary>
public class SpawnPlayersFromPoints : MonoBehaviour 
{
	
	public Transform[] spawnPoints;
	public GameObject[] players;
	
	int lastSpawnPoint;
	int lastSpawnSkin;
	
	float spawnTimer = 3.0f;
	
	void OnEnable ()
	{
		
		spawnTimer = 3.0f;
		
	}
	
	void Update ()
	{
		
		spawnTimer -= Time.deltaTime;
		
		if (spawnTimer <= 0.0f)
		{
			SpawnPlayer ();
		}
		
	}
	
	void SpawnPlayer ()
	{
		
		spawnTimer = Random.Range (3.5f, 5.5f);
		
		int spawnPointNumber = Random.Range (0, spawnPoints.Length);

		//don't spawn from the same point as last time
		if (spawnPointNumber == lastSpawnPoint)
		{
			spawnPointNumber++;
			// Wraps back to 0 when the increment passes the last point.
			if (spawnPointNumber >= spawnPoints.Length)
			{
				spawnPointNumber = 0;
			}
		}
		
		
		int spawnPlayerNumber = Random.Range (0, players.Length);
		
		//don't spawn the same player skin as last time
		if (spawnPlayerNumber == lastSpawnSkin)
		{
			spawnPlayerNumber++;
			if (spawnPlayerNumber >= players.Length)
			{
				spawnPlayerNumber = 0;
			}
		}		

		
		// Every spawned player gets the same fixed rotation.
		Instantiate (players[spawnPlayerNumber], spawnPoints[spawnPointNumber].position, Quaternion.Euler (0, 90, -90));
		
		lastSpawnPoint = spawnPointNumber;
		lastSpawnSkin = spawnPlayerNumber;

	}
	
}
