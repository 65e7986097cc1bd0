using System.IO;

/// <summary>
/// Reads and writes the player's save file through the precompiled EvoSerializer model.
/// </summary>
public sealed class LoadSaveProtoBuff {
	private readonly string _FilePath;
	private readonly EvoSerializer _Serializer = new EvoSerializer();
	public LoadSaveProtoBuff(string filePath) {
		_FilePath = filePath;
	}
	/// <summary>
	/// Replaces the file with the given data.
	/// </summary>
	public void Serialize(Evolution.Data.Data data) {
		using (var stream = new FileStream(_FilePath, FileMode.Create, FileAccess.Write)) {
			_Serializer.Serialize(stream, data);
		}
	}
	/// <summary>
	/// Reads the file into a new Data object (merging into an existing one would add its highscore keys twice).
	/// </summary>
	public Evolution.Data.Data Deserialize() {
		using (var stream = new FileStream(_FilePath, FileMode.Open, FileAccess.Read)) {
			return (Evolution.Data.Data)_Serializer.Deserialize(stream, null, typeof(Evolution.Data.Data));
		}
	}
}
