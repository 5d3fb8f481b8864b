using UnityEngine;

/// <summary>
/// Пузырьковая сортировка.
/// Как она работает интуитивно понятно: 
/// Проходим массив, и если найдем два элемента, которые идут не в том порядке,
/// то перемещаем элемент ближе к началу. Сколько нужно сделать таких проходов?
/// В плохом случае O(N) по количеству элементов в мерах, чтобы дошли до самого края.
/// </summary>
public class Test1 : MonoBehaviour {

	private string s1="";
	private int[] a;

	/// <summary>
	/// Fills ten random values and compares them with a sorted copy, so a random input is usually
	/// reported as unsorted.
	/// </summary>
	void Start () {

		a = new int[10];
		Randomize (a);
		CheckSort (a);
		Debugs (a);
	
	}

	void Randomize(int[] mass)
	{
		for (int i = 0; i < mass.Length; i++) 
		{
			// Range with ints excludes the maximum, so values fall in -100..99.
			mass [i] = UnityEngine.Random.Range (-100, 100);
		}
	}

	void Sort (int[] mass)
	{
		
		Debug.Log ("SORTING ENABLED!");

		// Full i/j double loop swapping whenever mass[i] < mass[j] leaves the array ascending
		// after N*N comparisons.
		for (int i = 0; i < mass.Length; i++)
			for (int j = 0; j < mass.Length; j++)
				if (mass [i] < mass [j])
				{
					int tmp = mass [i];
					mass [i] = mass [j];
					mass [j] = tmp;
				}
		
	}

	void Debugs(int[] mass)
	{

		for (int i = 0; i < mass.Length; i++) 
		{
			// s1 is a field and is never cleared, so each call appends to earlier output.
			s1 += mass [i] + "_";
		}

		Debug.Log (s1);
	}

	void CheckSort(int[] mass)
	{
		int[] m2 = new int[mass.Length];

		Copy (m2, mass);

		Sort (m2);

		for (int i = 0; i < mass.Length; i++) 
		{
			if (mass [i] != m2 [i]) {
				Debug.Log ("Error, is not sorted");
				return;
			}
		}

		Debug.Log ("Yes, is sorted");
	}

	void Copy(int[] mass, int[] mass2)
	{
		for (int i = 0; i < mass.Length; i++) 
		{
			mass [i] = mass2 [i];
		}
	}
}
