// Browser functions that the library calls through IJSRuntime as "sharedController.<name>":
// cookies, the page header, decryption of stored values, Cache Storage, sign-out clean-up,
// navigation, SweetAlert2 messages and loading scripts. Needs SweetAlert2 (Swal) and crypto-js
// (CryptoJS) loaded first, and an element with id "app-header" for the header message.
window.sharedController = {
    readCookie: function (name) {
        var prefix = name + "=";
        var parts = document.cookie ? document.cookie.split(";") : [];
        for (var i = 0; i < parts.length; i++) {
            var part = parts[i].trim();
            if (part.indexOf(prefix) === 0) {
                return decodeURIComponent(part.substring(prefix.length));
            }
        }
        return null;
    },

    createCookieMinutes: function (name, value, minutes) {
        var expires = new Date(Date.now() + minutes * 60 * 1000);
        document.cookie = name + "=" + encodeURIComponent(value == null ? "" : value) + "; expires=" + expires.toUTCString() + "; path=/";
    },

    createCookie: function (name, value, days) {
        sharedController.createCookieMinutes(name, value, days * 24 * 60);
    },

    setCookieCountryNameFromCountryCode: function (countryCode, minutes) {
        if (!countryCode) {
            return;
        }
        var countryName = new Intl.DisplayNames(["en"], { type: "region" }).of(countryCode);
        sharedController.createCookieMinutes("CountryName", countryName, minutes);
    },

    setAppHeader: function (message) {
        var header = document.getElementById("app-header");
        if (header) {
            header.replaceChildren(document.createTextNode(message == null ? "" : message));
        }
    },

    setAppHeaderV2: function (message, flagPath) {
        var header = document.getElementById("app-header");
        if (header) {
            var flag = document.createElement("img");
            flag.src = flagPath;
            flag.alt = "";
            flag.className = "app-header-flag";
            header.replaceChildren(flag, document.createTextNode(" " + (message == null ? "" : message)));
        }
    },

    decrypt: function (key, cipherText) {
        return CryptoJS.AES.decrypt(cipherText, key).toString(CryptoJS.enc.Utf8);
    },

    deleteCacheAPINameStartWith_v1: async function (prefix) {
        var names = await caches.keys();
        for (var i = 0; i < names.length; i++) {
            if (names[i].indexOf(prefix) === 0) {
                await caches.delete(names[i]);
            }
        }
    },

    deleteAllLocalStorage: function () {
        localStorage.clear();
    },

    deleteAllCookies: function () {
        var parts = document.cookie ? document.cookie.split(";") : [];
        for (var i = 0; i < parts.length; i++) {
            var name = parts[i].split("=")[0].trim();
            document.cookie = name + "=; expires=Thu, 01 Jan 1970 00:00:00 GMT; path=/";
        }
    },

    redirectTo: function (path) {
        window.location.href = path;
    },

    showSweetToastNotification: function (icon, message, milliseconds) {
        return Swal.fire({
            toast: true,
            position: "top-end",
            icon: icon,
            title: message,
            showConfirmButton: false,
            timer: milliseconds,
            timerProgressBar: true
        });
    },

    handleForbiddenHttpError: function () {
        return Swal.fire({
            icon: "warning",
            title: "Access denied",
            text: "You are not allowed to do this."
        });
    },

    handleHttpInternalServerError: function (requestId, serverDateTime, message) {
        var details = document.createElement("div");
        var lines = [
            message || "Something went wrong on our side. Please report it with these details.",
            "Request id: " + (requestId || "-"),
            "Server time: " + (serverDateTime || "-")
        ];
        lines.forEach(function (line) {
            var paragraph = document.createElement("p");
            paragraph.textContent = line;
            details.appendChild(paragraph);
        });
        return Swal.fire({
            icon: "error",
            title: "Server error",
            html: details
        });
    },

    renderFileDynamically: function (url) {
        var script = document.createElement("script");
        script.src = url;
        document.head.appendChild(script);
    }
};

// Called by Orquidea_AI_728_90 after its first render.
window.loadExternalJS = function (url) {
    sharedController.renderFileDynamically(url);
};
