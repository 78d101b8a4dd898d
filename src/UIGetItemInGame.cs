/*
 * Popup shown during play for collected items, fed through a queue of icon sprite names. Open
 * appends a name and shows it at once only if nothing else was queued; otherwise it waits its
 * turn. While active, Update spins the back sprite, grows the panel's scale from 0 to 1 at 4 per
 * second (about 0.25 s), and calls Close after 1.5 s. Close drops the head of the queue and either
 * shows the next icon or deactivates the panel.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class UIGetItemInGame : MonoBehaviour
{

    public UISprite item;
    public UISprite back;

    private float _timeClose;
    private Vector3 _scaleItem = new Vector3 (0, 0, 0);
    private Vector3 _scaleBack = new Vector3 (0, 0, 0);
    /// <summary>
    /// The icon at index 0 is the one on screen; later entries wait.
    /// </summary>
    private List<string> _reservation = new List<string> ();

    private Vector3 _backAngle = new Vector3(0,0,0);

    public void Open(string icon_p)
    {
        _reservation.Add (icon_p);
        // A count of 1 means the queue was empty, so nothing is on screen yet.
        if (_reservation.Count == 1)
        { OpenNext (); }
    }

    void OpenNext()
    {
        gameObject.SetActive(true);
        item.spriteName = _reservation[0];
		item.MakePixelPerfect();
        _scaleItem.x = 0;
        _scaleItem.y = 0;
        _scaleItem.z = 1.0f;
        gameObject.transform.localScale = _scaleItem;
        _timeClose = Time.time + 1.5f;

        // The back rotation restarts at 180 degrees, and Update turns it by -0.2 degrees per
        // frame.
        _backAngle.z = 180.0f;
    }

    public void Close()
    {
        // The guard lets Close run on an empty queue, as UIPlay.Start does, to just hide the
        // panel.
        if(_reservation.Count > 0)
        {
            _reservation.RemoveAt(0);
        }

        if(_reservation.Count > 0)
        {
            OpenNext();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator ViewProcess()
    {
        yield return null;

        while (_scaleItem.x < 0.97f)
        {
            yield return null;
            _scaleItem.x += Time.deltaTime * 5.0f;
            _scaleItem.y = _scaleItem.x;
            _scaleItem.z = _scaleItem.x;
            item.gameObject.transform.localScale = _scaleItem;
        }
        _scaleItem.x = 1.0f;
        _scaleItem.y = 1.0f;
        _scaleItem.z = 1.0f;
        item.gameObject.transform.localScale = _scaleItem;

        while (_scaleBack.x < 1.72f)
        {
            yield return null;
            _scaleBack.x += Time.deltaTime * 5.0f;
            _scaleBack.y = _scaleBack.x;
            _scaleBack.z = _scaleBack.x;
            back.gameObject.transform.localScale = _scaleBack;
        }
        _scaleBack.x = 1.75f;
        _scaleBack.y = _scaleBack.x;
        _scaleBack.z = _scaleBack.x;
        back.gameObject.transform.localScale = _scaleBack;

        yield return new WaitForSeconds (1.5f);

        while (_scaleBack.x > 0.03f)
        {
            yield return null;
            _scaleBack.x -= Time.deltaTime * 5.0f;
            _scaleBack.y = _scaleBack.x;
            _scaleBack.z = _scaleBack.x;
            back.gameObject.transform.localScale = _scaleBack;
        }
        _scaleBack.x = 0;
        _scaleBack.y = _scaleBack.x;
        _scaleBack.z = _scaleBack.x;
        back.gameObject.transform.localScale = _scaleBack;
        while (_scaleItem.x > 0.03f)
        {
            yield return null;
            _scaleItem.x -= Time.deltaTime * 5.0f;
            _scaleItem.y = _scaleItem.x;
            _scaleItem.z = _scaleItem.x;
            item.gameObject.transform.localScale = _scaleItem;
        }
        _scaleItem.x = 0;
        _scaleItem.y = _scaleItem.x;
        _scaleItem.z = _scaleItem.x;
        item.gameObject.transform.localScale = _scaleItem;

        Close();
    }

    void Update()
    {
        _backAngle.z -= 0.2f;
        back.gameObject.transform.localEulerAngles = _backAngle;

        if (_scaleItem.x < 1.0f)
        {
            _scaleItem.x += (Time.deltaTime*4.0f);
            _scaleItem.y = _scaleItem.x;
            _scaleItem.z = _scaleItem.x;
            gameObject.transform.localScale = _scaleItem;
        }
        if (_scaleItem.x > 1.0f)
        {
            _scaleItem.x = 1.0f;
            _scaleItem.y = _scaleItem.x;
            _scaleItem.z = _scaleItem.x;
            gameObject.transform.localScale = _scaleItem;
        }

        // When another item follows, OpenNext sets a new deadline 1.5 s ahead, so the next one is
        // not closed on the following frame.
        if(_timeClose < Time.time)
        {
            Close();
        }
    }
}
