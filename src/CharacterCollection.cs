using System;
using System.Collections.Generic;

[Serializable]
public class CharacterCollection
{
	public List<Character> characters = new();

	//Find a character by its name.
	public Character FindCharacter(string characterName)
	{
		for(int i = 0; i < characters.Count; i++)
		{
			if(characterName == characters[i].name)
				return characters[i];
		}

		return null;
	}

	//Find a character by its id.
	public Character FindCharacter(int id)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			if (id == characters[i].id)
				return characters[i];
		}

		return null;
	}
}
