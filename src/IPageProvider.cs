using UnityEngine;

// An interface that standardizes the interface between pager objects
// and objects that provide displayable objects

public interface IPageProvider
{
  // Space between pages

  float GetSpacing();

  // Resource count

  int GetNumberOfPages();

  // Data to visual item

  RectTransform ProvidePage(int index);

  // return a page back to the provider
  
  void RemovePage(int index, RectTransform page);
}
