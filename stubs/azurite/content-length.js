// Loaded into Azurite before it starts (NODE_OPTIONS="--require .../content-length.js"): each 204
// answer carries "Content-Length: 0". Mono's HttpWebRequest, under the tests' storage client, can
// read a 204 that has no length before it has seen its own write of the request end; it then fails
// the request the service has carried out, and the storage client sends it again 3 s later, so a
// repeated insert gets a 409 and a repeated delete a 404. With the length given, it does not.
const http = require("http");

const writeHead = http.ServerResponse.prototype.writeHead;
http.ServerResponse.prototype.writeHead = function (statusCode, ...rest) {
    if (statusCode === 204) this.setHeader("Content-Length", "0");
    return writeHead.call(this, statusCode, ...rest);
};
