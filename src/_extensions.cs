using UnityEngine;
using UnityEngine.Purchasing;


public static class _extensions{
    
    // call the .Add() method in a for-each loop to quickly scan-in all products --> to/as the code builder...
    // note - currently considering ALL purchases as "apple app store" in the next line's "new IDs() {" line.
       public static void Add(this ConfigurationBuilder cb, ProductType t, string code){
           // The product is registered under its own id string and mapped only to the Apple App
           // Store.
           cb.AddProduct(code, t, new IDs() {
           {code, AppleAppStore.Name }
       });
    }
}
