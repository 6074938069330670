using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
/// <summary>
/// Spawns a random prefab from items at the tap point, up to limit, and swaps in emptyPlate once
/// the limit is reached.
/// </summary>
public class Spawner : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler
{
    public enum Orientation
    {
        PopOut,
        FallDownRandom,
        FallDownStraight
    }
    public GameObject[] items;
    public GameObject emptyPlate;
    public bool isClicked;
    public Vector3 currentpos;
    public int limit;
    public Orientation orientation;
    private int initcount;
    private Vector2 initpos;
    public int count;

    // RSign digunakan untuk mengacak / randomize positif dan negatif menjadi 1 atau -1.  
    int RSign() {
        // 50/50 chance
        if (UnityEngine.Random.Range(0, 2) == 0) {
            // The integer Range excludes its max, so it returns 0 or 1 and each sign has an even
            // chance.
            return -1; // 50/50 chance
    }
    return 1;
}

// poptofloor digunakan ketika menggunakan Orientation PopOut dan akan di jalankan di function spawnItem
IEnumerator poptofloor(GameObject dropthis) {
    // mengatur timer awal
    float y = 0;
    // mengatur random value
    float randx = UnityEngine.Random.Range(0.3f, 0.55f);
    // mengatur random value
    float randy = UnityEngine.Random.Range(0.3f, 0.6f);
    // knn sign akan menggunakan RSign
    float Tsign = RSign();
    // pos adalah variable yang di buat untuk mengatur posisi dropthis
    Vector3 pos = new Vector3(dropthis.transform.position.x, dropthis.transform.position.y, -50);
    // lakukan pada setiap tickframe
    do {
        // mengganti posisi dropthis Vector nya dengan interpolasi contoh nya ada sbb
        dropthis.transform.position = Vector3.Lerp(pos, new Vector3(dropthis.transform.position.x + Tsign*0.2f + RSign() * randx, dropthis.transform.position.y + Tsign * 0.3f + RSign() * randy, -50), y);
        // menambah y dengan waktu
        y += 0.1f;
        // mengatur waktu tunggu selama 0.01 secondslalu di jalankan kembali function nya
        yield return new WaitForSeconds(0.01f);
    } while (y < 1);
}

// droptofloorrand digunakan ketika menggunakan Orientation FallDownRandom dan akan di jalankan di function spawnItem
IEnumerator droptofloorrand(GameObject dropthis) {
    // mengatur timer awal
    float y = 0;
    // mengatur random value
    float randval = UnityEngine.Random.Range(-0.3f, 0.3f);
    // pos adalah variable yang di buat untuk mengatur posisi dropthis
    Vector3 pos = new Vector3(dropthis.transform.position.x, dropthis.transform.position.y, -50);
    // lakukan pada setiap tickframe
    do {
        // mengganti posisi dropthis Vector nya dengan interpolasi contoh nya ada sbb
        dropthis.transform.position = Vector3.Lerp(pos, new Vector3(dropthis.transform.position.x + randval, dropthis.transform.position.y - 0.6f, -50), y);
        // menambah y dengan waktu
        y += 0.1f;
        // mengatur waktu tunggu selama 0.01 secondslalu di jalankan kembali function nya
        yield return new WaitForSeconds(0.01f);
    } while (y < 1);
}

// droptofloordir digunakan ketika menggunakan Orientation FallDownStraight dan akan di jalankan di function spawnItem
IEnumerator droptofloordir(GameObject dropthis) {
    // mengatur timer awal
    float y = 0;
    // pos adalah variable yang di buat untuk mengatur posisi dropthis
    Vector3 pos = new Vector3(dropthis.transform.position.x, dropthis.transform.position.y, -50);
    // lakukan pada setiap tickframe
    do {
        // mengganti posisi dropthis Vector nya dengan interpolasi contoh nya ada sbb
        dropthis.transform.position = Vector3.Lerp(pos, new Vector3(dropthis.transform.position.x, dropthis.transform.position.y - 0.6f, -50), y);
        // menambah y dengan waktu
        y += 0.1f;
        // mengatur waktu tunggu selama 0.01 secondslalu di jalankan kembali function nya
        yield return new WaitForSeconds(0.01f);
    } while (y < 1);
}

// function untuk mengatur posisi dropthis
void spawnItem()
{
    // if jumlah spawn item lebih kecil dari count maksimal
    if (count < limit)
    {
        // mengatur count++ untuk menambah jumlah count agar tidak melebihi spawn maksimal
        count++;
        // mengatur item daripada GameObject untuk Instantiate
        GameObject item;
        // Every index of items can be picked, so items must not be empty. The spawn keeps the
        // camera's z until the coroutine's first step sets z to -50.
        item = Instantiate(items [UnityEngine.Random.Range(0, items.Length)], Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);

            // Reports the spawn under this spawner's object name.
            Stub.LogEvent("Item_Spawn", "Spawner", this.gameObject.name);

        // Each orientation moves the item with a coroutine. The coroutine steps the Lerp factor by
        // 0.1 about every 0.01 s, so the motion takes around ten steps. z stays at -50, the same
        // front value ZOrder uses for AlwaysFront.
        switch (orientation) {
            // jika orientation yang di pilih PopOut maka
            case Orientation.PopOut:
                // panggil function poptofloor dan masukan item untuk kita isi di function poptofloor lalu di function poptofloor di masukan menjadi variable dropthis yang pertama di situ ada do while dan ada interpolation di function poptofloor, dan kita juga panggil lagi variable
                // PopOut shifts x by ±0.2 plus ±0.3 to 0.55, and y by ±0.3 plus ±0.3 to 0.6. The
                // second sign is re-rolled on every step.
                StartCoroutine(poptofloor(item));
                break;

            // jika orientation yang di pilih FallDownRandom maka
            case Orientation.FallDownRandom:
                // panggil function droptofloorrand dan masukan item untuk kita isi di function droptofloorrand lalu di function droptofloorrand di masukan menjadi variable dropthis yang pertama di situ ada do while dan ada interpolation di function droptofloorrand, dan kita juga panggil lagi variable

                // FallDownRandom aims 0.6 below the current position. It adds one x drift between
                // -0.3 and 0.3, chosen at the start.
                StartCoroutine(droptofloorrand(item));
                break;

            // jika orientation yang di pilih FallDownStraight maka
            case Orientation.FallDownStraight:
                // panggil function droptofloordir dan masukan item untuk kita isi di function droptofloordir lalu di function droptofloordir di masukan menjadi variable dropthis yang pertama di situ ada do while dan ada interpolation di function droptofloordir, dan kita juga panggil lagi variable
                // FallDownStraight aims 0.6 below the current position with no sideways shift.
                StartCoroutine(droptofloordir(item));
                break;
        }


    }
}
	public void OnPointerDown(PointerEventData pointerEventData)
	{
        initcount = Time.frameCount;
        initpos = Input.mousePosition;
    }

	public void OnPointerUp(PointerEventData pointerEventData)
	{

        // This is the same tap rule of under about 0.25 s and 15 screen pixels, so drags do not
        // spawn anything.
        if ((Time.frameCount - initcount) * Time.deltaTime < 0.25f && Vector2.Distance(Input.mousePosition, initpos) < 15f)
        {
            spawnItem();
        }
    }
	void Update(){
		// At the limit this hides the plate sprite and shows emptyPlate. The enabled check makes
		// the swap back run only once when count falls below limit.
		if (count == limit) {
			gameObject.GetComponent<SpriteRenderer> ().enabled = false;
			emptyPlate.SetActive (true);
		} else {
			if (!gameObject.GetComponent<SpriteRenderer> ().enabled) {
				gameObject.GetComponent<SpriteRenderer> ().enabled = true;
				emptyPlate.SetActive (false);
			}
		}
	}
}
